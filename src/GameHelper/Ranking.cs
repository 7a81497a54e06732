/*
 * Sends scores to, and fetches a ranking list from, a server script addressed relative to the
 * application's own URI, through one shared WebClient. PostScore and GetScore both issue an
 * asynchronous POST, and every reply of either kind arrives in client_UploadStringCompleted. That
 * handler parses the XML reply and raises RankingReceive with the parsed rows, or RankingError
 * with a message. The handler does not distinguish which of the two requests a reply answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;


namespace GameHelper
{
    public class RankingErrorEventArgs : EventArgs
    {
        public string Error;
    }
    public class RankingReceiveEventArgs : EventArgs
    {
        public List<RankingData> data;
    }

    public class RankingData
    {
        private int rank;
        public int Rank
        {
            get { return rank; }
            set { rank = value; }
        }
        private string score;
        public string Score
        {
            get { return score; }
            set { score = value; }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string date;
        public string host;
    }

    /// <summary>
    /// One result element of the reply; its text is the status code, and "OK" is the only value
    /// treated as success.
    /// </summary>
    public class Result
    {
        public string resultcode;
    }

	/// <summary>
	/// 汎用ランキングライブラリ
	/// </summary>
	public class Ranking
	{
        /// <summary>
        /// アップロード・受信処理中はtrue
        /// </summary>
    		bool IsPosting = false;
        /// <summary>
        /// Resolved against BaseAddress on each request, so changing CgiName affects only the
        /// requests made after the change.
        /// </summary>
        private string cginame = "ranking.cgi";//rankingのcgiの名前
		private WebClient client = new WebClient();

        public string CgiName
        {
            get { return cginame; }
            set { cginame = value; }
        }

        public delegate void RankingErrorHandler(object sender, RankingErrorEventArgs e);
        /// <summary>
        /// Public delegate fields rather than events; OnError and OnReceive skip raising when they
        /// are null.
        /// </summary>
        public RankingErrorHandler RankingError;

        public delegate void RankingReceiveHandler(object sender, RankingReceiveEventArgs e);
        public RankingReceiveHandler RankingReceive;
      
        public Ranking()
		{
			client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
			// Relative request URIs resolve against the URI the application was loaded from.
			client.BaseAddress = System.Windows.Application.Current.Host.Source.ToString();
		}
        /// <summary>
        /// ランキングをアップロード
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="score">得点</param>
        public void PostScore(string name, string score)
        {
            // Both values are percent-encoded so that characters such as & or = in a name cannot
            // split the form fields.
            string body = string.Format("name={0}&score={1}&mode=regist&hoge=RANKING_KEY_PLACEHOLDER", EscapeValue(name), EscapeValue(score));
            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", body);
        }

        private static string EscapeValue(string value)
        {
            // Null becomes an empty field; for example "a&b" becomes "a%26b".
            return value == null ? string.Empty : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// ランキングデータの取得
        /// </summary>
        public void GetScore()
        {
            // Same endpoint as PostScore but without name, score or mode fields; the reply goes to
            // the same completion method.
            string body = string.Format("hoge=RANKING_KEY_PLACEHOLDER");
            client.UploadStringAsync(new Uri(cginame, UriKind.Relative), "POST", body);
        }
        public void Cancel()
        {
            // A cancelled request still completes, and the handler reports it as the error
            // "canceled".
            client.CancelAsync();
        }

        void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {

            IsPosting = false;
            if (e.Cancelled)
            {
                OnError("canceled");
                return;
            }
            if (e.Error != null)
            {
                OnError(e.Error.ToString());
                return;
            }

            try
            {
                // Malformed XML, a reply with no result element (results[0] on an empty list) and
                // a score attribute that is not an unsigned integer all throw, and the catch below
                // reports them as error text.
                XDocument doc = XDocument.Parse(e.Result);
                var cgi_response = from ranking_response in doc.Descendants("result")
                                   select new Result()
                                   {
                                       resultcode = ranking_response.Value,
                                   };
                List<Result> results = cgi_response.ToList();

                // Captured by the query below; ToList enumerates it once, so rows get ranks 1, 2,
                // 3 and so on in document order.
                int temprank = 1;
                if (results.Count() == 1 && results[0].resultcode == "OK")
                {
                    //rankingの処理
                    var ranking_rows = from ranking_response in doc.Descendants("ranking")
                                       select new RankingData()
                                       {
                                           //UTF8 なら urlencodeのデコードは必要なし
                                           Rank = temprank++,
                                           date = (string)ranking_response.Attribute("date"),
                                           Name = (string)ranking_response.Attribute("name"),
                                           Score = uint.Parse((string)ranking_response.Attribute("score")).ToString("N0", System.Globalization.CultureInfo.InvariantCulture),
                                           host = (string)ranking_response.Attribute("host"),
                                       };
                    // Rows come from every ranking element in the document, with scores regrouped
                    // using invariant separators, so 1234567 becomes "1,234,567".
                    var data = ranking_rows.ToList();

                    OnReceive(data);
                }
                else if (results[0].resultcode != "OK")
                {
                    // A single non-OK code, or several results whose first is not OK, is passed on
                    // as the error text.
                    OnError(results[0].resultcode);
                }
                else
                {
                    // Reached when there are several result elements and the first is OK; an empty
                    // list is reported.
                    OnReceive(new List<RankingData>());
                }
            }
            catch (Exception ee)
            {
                OnError(ee.ToString());
            }
        }

        protected void OnError(string error)
        {
            if (RankingError != null)
            {
                RankingError(this, new RankingErrorEventArgs() { Error = error });
            }
        }
        protected void OnReceive(List<RankingData> rankingdata)
        {
            if (RankingReceive != null)
            {
                RankingReceive(this, new RankingReceiveEventArgs() { data = rankingdata });
            }
        }
	}

}
