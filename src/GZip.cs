/*
 * Gzip helpers built on SharpZipLib streams held in memory. Compress writes the input through a
 * GZipOutputStream and returns the bytes it produced. CompressData goes the other way: it reads a
 * gzip byte array back into raw bytes.
 */
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
public class GZip
{
    /// <summary>  
    /// 压缩  
    /// </summary>  
    /// <param name="data">原始字节流</param>  
    /// <returns></returns>  
    public static byte[] Compress(byte[] data)
    {
        MemoryStream ms = new MemoryStream();
        GZipOutputStream zipStream = new GZipOutputStream(ms);
        zipStream.Write(data, 0, data.Length);
        // Closing flushes the gzip trailer into ms before ToArray copies it.
        zipStream.Close();
        byte[] buffer = ms.ToArray();
        CompressData(buffer);
        return buffer;

    }
    /// <summary>  
    /// 解压缩  
    /// </summary>  
    /// <param name="sourceByte">压缩字节流</param>  
    /// <returns></returns>  
    public static byte[] CompressData(byte[] sourceByte)
    {
        Stream instream = new GZipInputStream(new MemoryStream(sourceByte));//解压  
        MemoryStream outstream = new MemoryStream();
        int size = 0;
        // The chunk size equals the compressed length, and the loop runs until Read returns 0.
        byte[] by = new byte[sourceByte.Length];//定义存放解压数据的容器  
        while ((size = instream.Read(by, 0, by.Length)) != 0)//将读取的所有字节存放到by中  
        {
            outstream.Write(by, 0, size);//将by中所有的数据写入到流outstream中  
        }
        byte[] buffer = outstream.ToArray();//将流outstream中写入到数组中  
        return buffer;
    }

   

}
