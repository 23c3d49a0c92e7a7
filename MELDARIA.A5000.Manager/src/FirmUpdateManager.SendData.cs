/*
 * Sends one requested chunk of the embedded firmware image. It cuts the slice, records how many
 * bytes remain, writes the slice to a temporary file, and starts an asynchronous FTP upload.
 * Progress and the result come back through OnFTPSendProcess and OnFTPSendResult.
 */
using System;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.A5000.Manager
{
	public partial class FirmUpdateManager
	{
		#region メソッド

		/// <summary>
		/// ファームデータ送信
		/// 要求された範囲(offset, size)のファームデータを一時ファイルに書き出し、FTPで送信する
		/// </summary>
		private void SendData( int offset, int size )
		{
			// ファームデータ
			Byte[] aryFirmware = Data.Properties.Resources.firmware;

			// 進捗はファームデータ全体に対して管理
			if ( _ProgressHelper == null ) {

				// Created on the first chunk and sized to the whole image, so later chunks reuse
				// it.
				_ProgressHelper = new ProgressHelper( aryFirmware.Length );
			}

			// 要求範囲を切り出す(ファームデータの最後まで)
			int nSize = Math.Min( size, aryFirmware.Length - offset );
			// Example: with a 1000-byte image, offset 900 and size 256, nSize is 100 and the
			// remaining size becomes 0.
			Byte[] aryData = new Byte[nSize];
			Array.Copy( aryFirmware, offset, aryData, 0, nSize );

			// 残りのファームデータサイズ(データ送信通知で通知する)
			this.RemainDataSize = aryFirmware.Length - ( offset + nSize );

			// 一時ファイルに書き出す(送信成功後に削除)
			_TempFileName = Path.Combine( _TempPath, m_sAppFirmwareData );
			File.WriteAllBytes( _TempFileName, aryData );

			// FTP送信(ログインはデータ送受信と同じ)
			DataEditManager.PrepareFTP();
			FTPClient ftp = new FTPClient();
			ftp.NotifyProcess += OnFTPSendProcess;
			ftp.NotifyResult += OnFTPSendResult;
			ftp.BeginUpload( String.Format( "ftp://{0}/{1}", TargetIPAddress, m_sAppFirmwareData ), aryData );
		}

		#endregion
	}
}
