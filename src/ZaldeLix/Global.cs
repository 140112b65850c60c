/*
 * Static output folder path, set by the folder page and read by the converters.
 */
namespace ZaldeLix
{
    public class Global
    {
        public static string outputPath;
    }
   
}
