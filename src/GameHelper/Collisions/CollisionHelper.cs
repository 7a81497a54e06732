/*
 * Tests whether two collision shapes overlap in screen coordinates. A shape's place is its own
 * position plus its owner's position, except that segments use only the owner's position. IsHit is
 * the entry point: it picks a pairwise test by the runtime types of both shapes (circle–circle,
 * rectangle–rectangle, or circle–segment in either order). When that test fails, it walks the next
 * links of both shapes, so compound shapes built as chains are tested link by link. A pair with no
 * matching test, or with IsToCheck off, counts as no hit for that link only.
 */
using System;
using System.Windows;

namespace GameHelper.Collisions
{
    /// <summary>
    /// 矩形同士の当たり判定
    /// </summary>

    public class CollisionRect : Collision
    {
        /// <summary>
        /// Offset of the rectangle's top-left corner from the summed owner and shape position;
        /// width and height extend it toward larger X and Y.
        /// </summary>
        public double indexX;
        public double indexY;
        public double width;//幅
        public double height;//高さ

        public CollisionRect(GameHelper.Model.Object owner)
            : base(owner)
        {
        }
    }

    /// <summary>
    /// 当たり判定検知用の関数を提供するクラス
    /// </summary>
    public class CollisionHelper
    {
        /// <summary>
        /// 汎用当たり判定。これを呼ぶ
        /// </summary>
        /// <param name="a">何か</param>
        /// <param name="b">何か</param>
        /// <returns>2つの当たり判定が重なっていればtrue</returns>
        public static bool IsHit(Collision a, Collision b)
        {
            bool result = false;//判定を行った結果
            // A null on either side ends the whole test at once, so no chain links are tried.
            if (a == null || b == null)
            {
                return false;//nullの場合はfalse
            }
            // A link with IsToCheck off gives no hit by itself, but the chain walk below still
            // runs, so later links can still hit.
            if (!a.IsToCheck || !b.IsToCheck)
            {
                result = false;//そもそもチェックの必要がなければfalse
            }
            //変数の当たり判定の形により、判定方法を変更
            else if (a is CollisionCircle && b is CollisionCircle)
            {
                result = IsHitCircles((CollisionCircle)a, (CollisionCircle)b);
            }
            else if (a is CollisionRect && b is CollisionRect)
            {
                result = IsHitRect((CollisionRect)a, (CollisionRect)b);
            }
            else if (a is CollisionCircle && b is CollisionSegment)
            {
                result = IsHitSegmentCircle(a as CollisionCircle, b as CollisionSegment);
            }
            else if (b is CollisionCircle && a is CollisionSegment)
            {
                // The segment test takes the circle first, so the arguments are swapped here to
                // handle the segment-first order.
                result = IsHitSegmentCircle(b as CollisionCircle, a as CollisionSegment);
            }
            //判定チェーンの続きがあれば
            if (b.next != null && result == false)
            {
                // Chain walk: first a against the rest of b's chain, then a's next link against
                // all of b. For chains a→a2 and b→b2, the pairs (a,b), (a,b2), (a2,b) and (a2,b2)
                // are all reached before the result is false, and the first hit stops further
                // recursion.
                result = IsHit(a, b.next);
            }
            // Runs only if no link of b's chain hit the current a.
            if (result == false && a.next != null)
            {
                result = IsHit(a.next, b);
            }
            return result;
        }

        /// <summary>
        /// 円同士
        /// </summary>
        /// <param name="a">何か</param>
        /// <param name="b">何か</param>
        /// <returns>2つの当たり判定が重なっていればtrue</returns>
        public static bool IsHitCircles(CollisionCircle a, CollisionCircle b)
        {
            // The distance is compared in squared form against the sum of radii, so no square root
            // is needed. Example: radii 10 and 15 with centres 20 apart in X and 15 in Y give 400
            // + 225 = 625 against 25² = 625, a hit, since touching counts.
            double sum = a.radius + b.radius;
            // Centre offsets of a minus b, each centre being the shape position plus its owner's
            // position.
            double x = a.position.X + a.Owner.position.X - (b.position.X + b.Owner.position.X);
            double y = a.position.Y + a.Owner.position.Y - (b.position.Y + b.Owner.position.Y);
            if (x > sum || y > sum)
            {
                return false;
            }
            else if (x * x + y * y <= sum * sum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 矩形同士
        /// </summary>
        /// <param name="a">何か</param>
        /// <param name="b">何か</param>
        /// <returns>2つの当たり判定が重なっていればtrue</returns>
        public static bool IsHitRect(CollisionRect a, CollisionRect b)
        {
            //とりあえずを結びつける
            double ax = a.Owner.position.X + a.position.X;
            double bx = b.Owner.position.X + b.position.X;
            double ay = a.Owner.position.Y + a.position.Y;
            double by = b.Owner.position.Y + b.position.Y;

            //左右方向
            double left_a = ax + a.indexX;
            double right_a = ax + a.indexX + a.width;
            double left_b = bx + b.indexX;
            double right_b = bx + b.indexX + b.width;

            //上下方向
            double up_a = ay + a.indexY;
            double bottom_a = ay + a.indexY + a.height;
            double up_b = by + b.indexY;
            double bottom_b = by + b.indexY + b.height;

            //接しているかどうかを判定
            if (left_a < right_b && right_a > left_b && up_a < bottom_b && bottom_a > up_b)
            {
                // Reached only when the spans overlap strictly on both axes. Rectangles that
                // merely share an edge (for example a over X 0–10 and b over X 10–20) fail 10 > 10
                // and return false below.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 線分と円判定。円が"cir"、線分が"seg"
        /// </summary>
        public static bool IsHitSegmentCircle(CollisionCircle cir, CollisionSegment seg)
        {
            // Circle centre in screen coordinates; the segment endpoints come from GetEdgePoints,
            // which centres the segment on its owner's position.
            double cx = cir.Owner.position.X + cir.position.X;
            double cy = cir.Owner.position.Y + cir.position.Y;

            double ans;
            Point p1, p2;
            seg.GetEdgePoints(out p1, out p2);
            // Direction vector of the segment from p1 to p2, followed by the vector from the
            // circle centre to p1.
            double sx = p2.X - p1.X;
            double sy = p2.Y - p1.Y;
            double pcx = p1.X - cx;
            double pcy = p1.Y - cy;

            // Squared segment length; zero means both endpoints coincide, and the projection below
            // would divide by zero.
            double denominator = sx * sx + sy * sy;  

            // セグメントの両端の点が一致する場合は単純な座標間の距離となる
            if (denominator == 0.0)
            {
                ans = Math.Sqrt(pcx * pcx + pcy * pcy);
            }
            else
            {
                // 媒介変数
                double t = sx * pcx + sy * pcy;
                // s is the parameter of the point on the infinite line nearest the circle centre
                // (0 at p1, 1 at p2); clamping it to 0..1 gives the nearest point on the segment
                // itself.
                double s = -(t / denominator);

                // 線分の範囲に射影点が収まっているかどうか
                if (s < 0d)
                {
                    s = 0d;
                }
                if (s > 1d)
                {
                    s = 1d;
                }

                // 射影点を求める 
                double x0 = s * sx + p1.X;
                double y0 = s * sy + p1.Y;

                // 射影点と円の位置の距離を算出
                ans = Math.Sqrt((x0 - cx) * (x0 - cx) + (y0 - cy) * (y0 - cy));
            }

            // 線と点の距離が半径より小さいまたは等しければ
            if (ans <= cir.radius + seg.width)
            {
                // A hit when the nearest distance is at most radius plus the segment's width, so
                // width thickens the segment on both sides. Example: p1 (0,0), p2 (10,0), centre
                // (5,3) give denominator 100, t = -50, s = 0.5, nearest point (5,0) and distance
                // 3; radius 2 with width 1 gives 3 <= 3, a hit.
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// A segment of the given length centred on its owner's position and turned by angle, in
    /// radians as passed to Math.Cos and Math.Sin; width is added to a circle's radius in the hit
    /// test.
    /// </summary>
    public class CollisionSegment : Collision
    {
        public double length; //長さ
        public double width; //幅 (=距離)
        public double angle; //角度

        public CollisionSegment(GameHelper.Model.Object owner)
            : base(owner)
        {
        }

        /// <summary>
        /// offsetを無視した、線分のGameScreen上の頂点を求める
        /// </summary>
        /// <param name="p1">線分の一方の端点</param>
        /// <param name="p2">線分のもう一方の端点</param>
        public void GetEdgePoints(out Point p1, out Point p2)
        {
            p1 = new Point();
            p2 = new Point();

            double cosValue = Math.Cos(angle);
            double sinValue = Math.Sin(angle);

            // 距離 半分を保持しておく
            double len = length / 2d;
            // Endpoints lie half the length on either side of the owner's position. Example: owner
            // at (100,50), length 10 and angle 0 give p1 (105,50) and p2 (95,50).
            p1.X = this.Owner.position.X + cosValue * len;
            p1.Y = this.Owner.position.Y + sinValue * len;
            p2.X = this.Owner.position.X - cosValue * len;
            p2.Y = this.Owner.position.Y - sinValue * len;
        }
    }
}
