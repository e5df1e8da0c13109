namespace 汎用印刷
{
    /// <summary>
    /// Value type holding four edge positions. Nothing here enforces xlft &lt;= xrgt or ytop &lt;=
    /// ybtm, so a width or height taken as a difference of edges can be zero or negative.
    /// </summary>
    public struct Area
    {
        public float xlft,ytop,xrgt,ybtm;
    }
    /// <summary>
    /// In a default LeagueBlock, every string field is null and every count and size is zero.
    /// </summary>
    public struct LeagueBlock
    {
        public string name;
        public int nTeam;
        public float namHgt;
        public string type;
        public string blockFont;
        public string nameFont;
        public string teamFont;
        public float rectWdt,partWdt;
    }
    /// <summary>
    /// 順位ブロック: GenericStyle holds these, and no file reads a field of one yet.
    /// </summary>
    public struct TournamentBlock
    {
    }
    public struct Picture
    {
        public string name;
        public Area area;
        public string pFileName;
    }
    /// <summary>
    /// Assigning a Player copies every field, including the embedded Area, so changing a copy taken
    /// from an array or list leaves the stored element unchanged.
    /// </summary>
    public struct Player              // 印刷プレーヤー型
    {
        public string  name;           // エリア名
        public Area    area;           // 印刷エリア
        public float   teamTop;        // チーム名上余白
        public float   teamLft;        // チーム名縦文字左余白
        public float   teamRgt;        // チーム名縦文字右余白
        public float   teamHgt;        // チーム名高さ
        public string  teamLR;         // チーム名左右揃え
        public float   teamkanaTop;    // チーム名かぶり振り上余白
        public float   teamkanaHgt;    // チーム名かぶり振り高さ
        public float   playerTop;      // 選手名上余白
        public float   playerBtm;      // 選手名下余白
        public float   playerLR;       // 選手名左右揃え
        public float   nameHgt;        // 姓名高さ
        public float   kanaHgt;        // ふりがな高さ
        public float   nameLft;        // 姓名左余白
        public float   nameRgt;        // 姓名右余白
        public float   rectWdt;        // 囲み枠幅
        public float   partWdt;        // 領域分割線幅
        public string  nameFont;       // 姓名フォント名
        public string  teamFont;       // チーム名フォント名
    }
    /// <summary>
    /// A default Scaling has xOff, yOff and sFct all equal to zero.
    /// </summary>
    public struct Scaling
    {
        public float xOff,yOff,sFct;
    }
    /// <summary>
    /// In a default Score, all counts are zero, all widths are zero and textFont is null.
    /// </summary>
    public struct Score                // スコア
    {
        public string name;            // エリア名
        public Area   area;            // 印刷エリア
        public float  vGap;            // 印刷エリア内垂直ギャップ
        public int    nDan;            // 段数
        public int    nCell;           // 横要素数
        public int    nName;           // 名前付き段
        public int    nTeam;           // 下段がチーム
        public int    nName2;          // 下段の名前付き段
        public int    nResult;         // 結果がつく段
        public float  frmWdt;          // 枠線横幅
        public float  danWdt;          // 段名横幅
        public float  opnWdt;          // 相手横幅
        public float  dblWdt;          // 二つ名扱い幅
        public float  namWdt;          // 名前幅
        public float  srmWdt;          // 主審判横幅
        public float  pntWdt;          // 得点横幅
        public float  namHgt;          // 名前プリント高さ
        public string textFont;        // テキストフォント
    }
    public struct SingleText
    {
        public string name;            // エリア名
        public Area   area;            // テキストエリア矩形
        public float  textLft;         // テキストエリア左余白
        public string lineType;        // 周囲枠線タイプ
        public string headerType;      // 見出しタイプ
        public string textType;        // テキストタイプ
        public string headerFont;      // 見出しフォント名
        public string textFont;        // テキストフォント名
        public string header;          // 見出し
        public string refText;         // 代入テキスト
    }
    /// <summary>
    /// Assigning a Summary copies its Area along with the widths.
    /// </summary>
    public struct Summary
    {
        public string name;            // エリア名
        public Area   area;            // サマリエリア矩形
        public float  vWdt;            // 左矩形幅
        public float  hWdt;            // 右矩形スタート位置左からの距離
        public float  wMinus;          // 左矩形戻り
    }
    public struct TeamScore                    // スコア
    {
        public string name;            // エリア名
        public Area   area;            // 印刷エリア
        public float  rWdt;            // 正味横幅
        public float  wMinus;          // 縦文字左走り
        public float  mWdt;            // チーム名左余白
    }
    /// <summary>
    /// Although TextBlock is a struct, header and refText are arrays. Copying a TextBlock copies
    /// only the array references, so writing an element through one copy changes it in every copy.
    /// </summary>
    public struct TextBlock            // 印刷テキストブロック
    {
        public string name;            // エリア名
        public Area   area;            // テキストブロック矩形
        public float  gapTop;          // 見出し上余白
        public float  gapBtm;          // テキスト下余白
        public float  headerLft;       // 見出し左余白
        public float  headerRgt;       // 見出し右余白
        public float  textLft;         // テキスト左余白
        public float  textRgt;         // テキスト右余白
        public string lineType;        // 周囲枠線タイプ
        public string headerType;      // 見出しタイプ
        public string textType;        // テキストタイプ
        public string headerFont;      // 見出しフォント名
        public string textFont;        // テキストフォント名
        /// <summary>
        /// Nothing ties nText to the lengths of header or refText. In a default TextBlock, nText is
        /// 0 and both arrays are null.
        /// </summary>
        public int    nText;           // 行数
        public string[] header;        // 見出しの並びに合わせたテキスト配列
        public string[] refText;
    }
}
