/*
 * Saves objects to XML files and loads them back with XmlSerializer, optionally reporting write
 * progress through IOProgressHandler callbacks that carry ProgressEventArgs percentages. Both
 * writers serialize the whole object into memory first, delete any existing file and then write
 * the bytes to a new file; they differ in how they split that write for progress reporting. Read
 * returns default(T) instead of throwing when the file is missing or cannot be deserialized.
 * SoftwareVersionModel is a plain pair of version text and scope number that suits this
 * serializer.
 */
namespace IxlaRix
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    public delegate void IOProgressHandler(object sender, ProgressEventArgs args);

    public class SoftwareVersionModel
    {
        public string LocalVersion { get; set; }
        public int Scope { get; set; }
    }


    /// <summary> XML文件读写助手。
    /// <para>提供对象的序列化、反序列化方法。</para>
    /// </summary>    
    public class XmlHelper
    {
        const double MAX_PROGRESS = 100; //进度条最大值
        /// <summary>
        /// Number of progress steps Write divides its output into.
        /// </summary>
        const long NOTIFY_COUNT = 10000;

        #region 将模型对象按XML格式串行化并写入文件
        public static void Write<T>( T models, string path,
                                        IOProgressHandler progressChanged = null)
        {
            string directory = Path.GetDirectoryName( path );

            // Creates the target folder when needed; WriteOld does not do this.
            if ( !Directory.Exists( directory ) )
                Directory.CreateDirectory( directory );

            XmlSerializer serializer
                = XmlSerializer.FromTypes( new Type[] { typeof( T ) } )[0];

            using ( var ms = new MemoryStream() )
            {
                serializer.Serialize( ms, models );
                byte[] bufferAll = ms.ToArray();

                if ( File.Exists( path ) )      //覆盖原文件
                    File.Delete( path );

                using ( FileStream fs = new FileStream( path, FileMode.CreateNew ) )
                {
                    long fileSize = bufferAll.Length;

                    // The buffer is split into exactly NOTIFY_COUNT equal chunks plus a remainder.
                    // For 25,003 bytes, item is 2 and last is 5,003: the loop writes 20,000 bytes
                    // in 10,000 writes, then the remainder goes out at offset 20,000. Below 10,000
                    // bytes item is 0, the loop writes nothing and the remainder holds the whole
                    // file.
                    int item = ( int )(fileSize / NOTIFY_COUNT); //每次读取文档大小
                    int last = ( int )(fileSize % NOTIFY_COUNT); //余数

                    for ( int i = 0; i < NOTIFY_COUNT; i++ )
                    {
                        fs.Write( bufferAll, i * item, item );

                        if ( progressChanged != null )
                        {
                            // Integer arithmetic, so reported values run from 0 to 99 and the
                            // callback fires 10,000 times whatever the file size.
                            progressChanged( null, new ProgressEventArgs( 100 * i / NOTIFY_COUNT ) );
                        }
                    }

                    if ( last != 0 )
                        fs.Write( bufferAll, ( int )(NOTIFY_COUNT * item), last );
                }
            }
        }

        /// <summary> 将模型对象按XML格式串行化并写入文件。
        /// </summary>
        public static void WriteOld<T>( T models, string path, 
                                           IOProgressHandler progressChanged = null )
        {
            XmlSerializer serializer
                = XmlSerializer.FromTypes( new Type[] { typeof( T ) } )[0];

            using ( var ms = new MemoryStream() )
            {
                serializer.Serialize( ms, models );
                byte[] bufferAll = ms.ToArray();

                if ( File.Exists( path ) )      //覆盖原文件
                    File.Delete( path );

                using ( FileStream fs = new FileStream( path, FileMode.CreateNew ) )
                {
                    double progress = 0.0;
                    long fileSize = bufferAll.Length;
                    // Writes one byte at a time with one callback per byte; progress is
                    // i/fileSize*100, so the last value reported is just below 100.
                    for ( int i = 0; i < fileSize; i++ )
                    {
                        fs.WriteByte( bufferAll[i] );
                        progress = ( double )(i) / ( double )(fileSize) * MAX_PROGRESS;

                        if ( progressChanged != null )
                        {
                            progressChanged( null, new ProgressEventArgs( progress ) );
                        }
                    }
                }
            }
        }
        #endregion //--------------------------------------------------------------

        /// <summary> 按XML格式读取文件并反序列化为数据模型对象。
        /// </summary>
        public static T Read<T> ( string path, 
                                     IOProgressHandler progressChanged = null ) where T : new()
        {
            // A missing file yields default(T), which is null for reference types, the same result
            // as a failed read.
            if ( !File.Exists( path ) )
                return default(T);

            try
            {
                T ret = new T();

                XmlSerializer serializer
                    = XmlSerializer.FromTypes( new Type[] { typeof( T ) } )[0];

                using ( FileStream fileStream
                        = new FileStream( path, FileMode.Open ) )
                {
                    ret = ( T )(serializer.Deserialize( fileStream ));
                }

                return ret;
            }
            catch ( Exception ex )
            {
                return default(T);
            }
        }
    }


    /// <summary>
    /// 进度通知消息体类。
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        #region 属性定义 -------------------------------- 
        /// <summary>
        /// 当前的进度，以百分比形式体现。
        /// </summary>
        public double CurrentProgress { get; set; }
        #endregion //属性定义

        /// <summary>构造体
        /// <paramref name="current">当前进度
        /// <remarks> 百分比形式，最大值为 0.0 - 100.0
        /// </returns></paramref> 
        /// </summary>
        public ProgressEventArgs(double current)
        {
            this.CurrentProgress = current;
        }
    }
}
