/*
 * Extracts an update archive into the program folder on a background thread using Ionic.Zip.
 * Callers take the shared Instance, call SetPath with the archive and target folder, then Start;
 * Decompression reads those two fields. The outcome is reported only through InstallCompleted or
 * InstallFailed, both raised on the worker thread, so UI subscribers must marshal back to their
 * own thread.
 */
namespace IxlaRix
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Text;


    public class ZipService
    {
        private Thread thread;
        static ZipService instance = new ZipService();

        bool overWrite = true;
        string DecompressionPath;
        string strZipPath;

        public static ZipService Instance
        {
            get { return ZipService.instance; }
        }

        public event EventHandler InstallCompleted;
        public event EventHandler InstallFailed;

        public void SetPath( string zipPath, string appPath )
        {
            strZipPath = zipPath;
            DecompressionPath = appPath;
        }

        internal void Start()
        {
            thread = new Thread( Decompression );
            thread.Start();
        }

        // 解压
        public void Decompression()
        {
            try
            {
                // An unset target folder fails at once without opening the archive.
                if ( string.IsNullOrEmpty(DecompressionPath) )
                {
                    InstallFailed?.Invoke( this, new EventArgs() );
                    return;
                }

                var readOptions = new Ionic.Zip.ReadOptions();
                // Entry names are decoded with Encoding.Default, the system's default code page.
                readOptions.Encoding = Encoding.Default;

                // Normalizing to one trailing separator makes the prefix check exact: C:\App\ does
                // not match C:\AppOther\x.
                string root = Path.GetFullPath( DecompressionPath ).TrimEnd( '\\', '/' ) + Path.DirectorySeparatorChar;
                using ( Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read( strZipPath, readOptions ) )
                {
                    foreach ( Ionic.Zip.ZipEntry e in zip )
                    {
                        // An entry must stay inside the program folder.
                        if ( !Path.GetFullPath( Path.Combine( root, e.FileName.Replace( '\\', '/' ) ) ).StartsWith( root, StringComparison.OrdinalIgnoreCase ) )
                            throw new InvalidOperationException( "Entry outside the folder: " + e.FileName );
                        // overWrite starts as true and SetPath does not change it, so existing
                        // files are replaced silently.
                        if ( overWrite )
                        {         
                            e.Extract( DecompressionPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently );
                        }
                        else
                        {
                            e.Extract( DecompressionPath, Ionic.Zip.ExtractExistingFileAction.DoNotOverwrite );
                        }
                    }
                }

                InstallCompleted?.Invoke( this, new EventArgs() );
            }
            catch (Exception ex )
            {
                // Any failure, including a rejected entry, lands here; entries already extracted
                // stay on disk.
                MToolkit.Log.LogHelper.LogError( "Decompression error"
                                            + ex.StackTrace + "\nMessage:" + ex.Message );
                InstallFailed?.Invoke( this, new EventArgs() );
            }
        }
    }
}
