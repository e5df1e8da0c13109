/*
 * Holds a layout description as public fields with no behaviour: name, scaling and default font,
 * the sections used per game, and arrays of text blocks and single texts, each stored alongside
 * its own count field.
 */
namespace 汎用印刷
{
    class JudgePaperStyle
    {
        public string name;
        public Scaling scaling;
        public string defaultFont;
        /// <summary>
        /// 試合数
        /// </summary>
        public int nGame;
        public float center;
        public Player player;
        public TeamScore teamScore;
        public Summary summary;
        public Score score;

        /// <summary>
        /// 塗りつぶしブロック数
        /// </summary>
        public int nTextBlock;
        public TextBlock[] textBlock;
        /// <summary>
        /// 単一テキスト数
        /// </summary>
        public int nSingleText;
        public SingleText[] singleText;



    }

}
