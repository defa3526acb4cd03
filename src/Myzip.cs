/*
 * Writes every file under a directory into one zip archive, optionally password-protected.
 * dlZipDir opens the shared zos stream and sets the base path, then addZipEntry recurses into
 * subdirectories before adding each folder's files.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksums;
namespace fetionBackUp
{
	class Myzip
	{
		string strBaseDir = "";

		public Myzip()
		{
		}

		/// <summary>
		/// 压缩方法
		/// </summary>
		/// <param name="args[0]文件压缩路径,args[1]:保存文件名,args[2]:压缩密码>"></param>
		public void  dlZipDir(string[] args)
		{
			// The appended separator makes stripped entry names start without one.
			strBaseDir = args[0] + Path.DirectorySeparatorChar;//压缩文件目录
			zos = new ZipOutputStream(File.Create(args[1]));
			try
			{
				// An empty password leaves the entries unencrypted.
				if (args[2] != "") { zos.Password = args[2]; }
				addZipEntry(strBaseDir);
				// Finish writes the zip central directory before the stream is closed.
				zos.Finish ();
			}
			finally
			{
				zos.Close();
			}
		}
		//重载压缩子目录
		private void  addZipEntry(string PathStr)
		{
			DirectoryInfo d = new DirectoryInfo(PathStr);
			DirectoryInfo[] DirectoryArray = d.GetDirectories();//压缩
			for (int i = 0; i < DirectoryArray.Length; i++)
			{
				addZipEntry(DirectoryArray[i].FullName);
			}

			//压缩当前文件夹中的各文件
			foreach(FileInfo f in d.GetFiles())
			{
				FileStream fs=File.OpenRead(f.FullName);
				byte[] buffer=new byte[fs.Length];

				fs.Read(buffer,0,buffer.Length);
				// With base C:\data\, file C:\data\sub\a.txt becomes entry sub\a.txt.
				string entryName=f.FullName.Replace(strBaseDir,"");
				ZipEntry ze=new ZipEntry(entryName);
				ze.Size = fs.Length;

				zos.PutNextEntry(ze);
				zos.Write(buffer,0,buffer.Length);
				fs.Close();
			}
		}
		/// <summary>
		/// Only dlZipDir sets this, so addZipEntry must run inside that call.
		/// </summary>
		private ZipOutputStream zos;

	}
}
