/*
 * Keeps the best score as a formatted string and stores it in the application's isolated storage
 * under a fixed file name. ReadHighScore enables isolated storage only when opening the file
 * succeeds, and otherwise falls back to the default value. Until a successful read,
 * WriteOutHighScore only copies the value into a static field in memory.
 */
using System.IO.IsolatedStorage;
using System.IO;

namespace YukkuriAttack
{
    public class HighScore
    {

        const string DefaultValue = "10,000";
        private static string dummy = DefaultValue;
        private static bool IsIsolatedStorageEnabled = false;
        public static readonly string _fileName;
        /// <summary>
        /// Null until ReadHighScore has run.
        /// </summary>
        public static string _highestScore;

        static HighScore()
        {
            _fileName = "threeminuteshooting01_highscore.txt"; 
        }

        public static void WriteOutHighScore()
        {
            if (IsIsolatedStorageEnabled)
            {
                using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication())
                using (IsolatedStorageFileStream isolatedStorageFileStream = new IsolatedStorageFileStream(_fileName, FileMode.Create, isolatedStorageFile))
                    using (StreamWriter streamWriter = new StreamWriter(isolatedStorageFileStream))
                    {
                        // FileMode.Create truncates the earlier file, so it holds just this one
                        // line.
                        streamWriter.WriteLine(_highestScore);
                    }
            }
            else
            {
                dummy = _highestScore;
            }
        }

        public static string ReadHighScore()
        {
            try
            {
                // Set before opening, so reaching the catch turns it off again; a missing file
                // is created empty and reads as the default value.
                IsIsolatedStorageEnabled = true;
                using (IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication()) 
                using (IsolatedStorageFileStream isolatedStorageFileStream = new IsolatedStorageFileStream(_fileName, FileMode.OpenOrCreate, isolatedStorageFile)) 
                using (StreamReader streamReader = new StreamReader(isolatedStorageFileStream)) 
                {
                    // Only the first line is read; an empty file gives null here.
                    string line = streamReader.ReadLine();
                    if (line != null)
                    {
                        _highestScore = line;
                    }
                    else
                    {
                        _highestScore = DefaultValue;
                    }
                }
            }
            catch
            {
                IsIsolatedStorageEnabled = false;
                _highestScore = DefaultValue;
            }
            return _highestScore;
        }
    }
}
