/*
 * Declares the storage log levels; Vorbose is first, so it is the default value.
 */
namespace HyperCasual.Storages
{
    public enum LogLevel
    {
        /// <summary>内部処理の状況を全出力</summary>
        Vorbose,
        /// <summary>最低限の通知のみ</summary>
        Info,
    }
}
