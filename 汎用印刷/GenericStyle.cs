namespace 汎用印刷
{
    /// <summary>
    /// ツールユースケース用出力パターン
    /// </summary>
    class GenericStyle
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
        /// <summary>
        /// リーグ数
        /// </summary>
        public int nLeagueBlock;
        public LeagueBlock[] leagueBlock;
        /// <summary>
        /// 順位数
        /// </summary>
        public int nTournamentBlock;
        public TournamentBlock[] tournamentBlock;
        /// <summary>
        /// 順位組{対戦組}数
        /// </summary>
        public int nTournamentDetail;
        public TournamentBlock[] tournamentDetail;
        /// <summary>
        /// 試合数
        /// </summary>
        public int nGame;
        public float center;
        public Player player;
        public TeamScore teamScore;
        public Summary summary;
        public Score score;

    }


}
