namespace HyperCasual.Storages
{
    /// <summary>
    /// 上書きチェックインターフェース
    /// </summary>
    /// <typeparam name="T">チェック対象型</typeparam>
    public interface OverwriteChecker<T>
    {
        /// <summary>
        /// 指定された値で上書き保存が必要かチェックをする
        /// </summary>
        /// <returns>true: 上書きが必要 / false: 上書き不要</returns>
        /// <param name="onStorage"> <see cref="Storages.SaveTable"/>内の値</param>
        /// <param name="passed">上書き保存せずにキャッシュに書き込まれた値</param>
        bool NeedOverwrite(T onStorage, T passed);
    }
}
