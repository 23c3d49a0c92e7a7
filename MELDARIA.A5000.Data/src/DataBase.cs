using System.IO;

namespace MELDARIA.A5000.Data
{
    /// <summary>
    /// 共有ファイルストリームへ自身を保存・読込するデータの基底クラス
    /// </summary>
    public abstract class DataBase
    {
        /// <summary>
        /// データのファイルデータをオブジェクトに読み込む
        /// </summary>
        /// <param name="ms">ファイルデータ</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public abstract void FileLoad(Stream ms, uint nFileVersion);

        /// <summary>
        /// データのオブジェクトをファイルに保存する
        /// </summary>
        /// <param name="ms">ファイルデータ</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public abstract void FileSave(Stream ms, uint nFileVersion);
    }
}
