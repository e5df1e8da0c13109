/*
 * Holds a public layout description as plain fields: name, scaling and default font, plus text
 * block, single text and picture arrays, each stored alongside its own count field.
 */
namespace 汎用印刷
{
    public class SyoujouStyle
    {
        public string name;
        public Scaling scaling;
        public string defaultFont;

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
        /// <summary>
        /// 図形数
        /// </summary>
        public int nPicture;
        public Picture[] picture;
    }


}
