namespace HyperCasual.Storages
{
    /// <summary>
    /// 配管用SaveDataのパスを定義する
    /// </summary>
    public interface DataPath
    {
        /// <summary>ファイルパス</summary>
        string Path { get; }
    }

}
