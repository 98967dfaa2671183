/*
 * Prepares advertising banners by renaming the files in a temp directory to banner<key> names. For
 * PNG, GIF and SWF files it also writes a small HTML page that centres the picture or Flash object
 * at the size AdvertisingHelper gives for that key. Constructing the builder first makes sure the
 * banners folder under the current directory holds iepngfix.htc and transparent.gif, which the
 * page style and component script refer to by relative name. PrepareBanners joins paths by plain
 * concatenation, so tempDirectory must end with a separator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.VisualBasic;

namespace GUIModel.Advertising
{
    public class AdvertisingBuilder
    {
        /// <summary>
        /// Пyть к рекламным файлам на сервере
        /// </summary>
        private readonly string PATH = Environment.CurrentDirectory + "/content/banners/";

        // IEPNG файл
        #region Fields
        /// <summary>
        /// iepngfix
        /// </summary>
        private string iepngfixContent = @"
<public:component>
<public:attach event=""onpropertychange"" onevent=""propertyChanged()"" />
<script type=""text/javascript"">
var supported = /MSIE (5\.5)|[6789]/.test(navigator.userAgent) && navigator.platform == ""Win32"";
var realSrc;

// Путь к прозрачному однопиксельному рисунку в формате GIF
var blankSrc = ""transparent.gif"";

if (supported) fixImage();
function propertyChanged() {
   if (!supported) return;  
   var pName = event.propertyName;
   if (pName != ""src"") return;
   if (! new RegExp(blankSrc).test(src))
      fixImage();
};

function fixImage() {
   var src = element.src;
   if (src == realSrc) {
      element.src = blankSrc;
      return;
   }
   if (! new RegExp(blankSrc).test(src)) {
      realSrc = src;
   }  
   if (/\.png$/.test(realSrc.toLowerCase())) {
      element.src = blankSrc;
      element.runtimeStyle.filter = ""progid:DXImageTransform.Microsoft.AlphaImageLoader(src='"" + src + ""',sizingMethod='scale')"";
   }
   else {
      element.runtimeStyle.filter = """";
   }
}
</script>
</public:component>
";
        #endregion


        /// <summary>
        /// Генерирует рекламную frame с HTML страницей
        /// </summary>
        #region Fields
        private string htmlContent = @"
<html>
	<head>
		<meta http-equiv=""Content-Type"" content=""text/html; charset=windows-1251"">
		<style type=""text/css"">
		   IMG.opacity {
			behavior: url(""iepngfix.htc""); 
		   }
            body {
                display:table-cell; text-align:center; vertical-align:middle; margin:0;
            }
            html {
                display:table; width:100%; height:100%;
            }
		</style>
	</head>
	<body bgcolor=""EDEBEB"">
		<p>
			<img src=""@param1"" width=""@param2"" height=""@param3""  class=""opacity""  alt="""" title="""" />
		</p>
	</body>
</html>
";

        private string htmlFlashContent = @"
<html>
<head>
    <meta http-equiv=""Content-Type"" content=""text/html; charset=windows-1251"">
    <style type=""text/css"">
        IMG.opacity
        {
            behavior: url(""iepngfix.htc"");
        }
        body {
                display:table-cell; text-align:center; vertical-align:middle; margin:0;
            }
        html {
                display:table; width:100%; height:100%;
            }
    </style>
</head>
<body bgcolor=""EDEBEB"">
    <p>
        <object width=""@param2"" height=""@param3"" id=""mymoviename"" type=""application/x-shockwave-flash"" data=""@param1"" onmousedown=""window.external.UserClick(1)"">
            <param name=""movie"" value=""@param1"" />
            <param name=""quality"" value=""high"" />
            <param name=""allowScriptAccess"" value=""sameDomain"" />
            <param name=""quality"" value=""high"" />
            <param name=""loop"" value=""true"">
            <param name=""wmode"" value=""transparent"" />
        </object>
    </p>
</body>
</html>
";
        #endregion

        public AdvertisingBuilder()
        {
            // Runs for every new instance, but each support file is written only when it is
            // missing.
            CheckDirectoriesAndFiles();
        }

        /// <summary>
        /// Keys of files are banner places and values are file names inside tempDirectory. A null
        /// dictionary does nothing, and any extension other than .jpg, .png, .gif or .swf leaves
        /// its file untouched.
        /// </summary>
        public void PrepareBanners(string tempDirectory, Dictionary<int, string> files)
        {
            if (files != null)
            {
                foreach (int key in files.Keys)
                {
                    string filename = files[key];
                    // Takes the text from the last dot to the end, lower-cased, so "top.Ad.PNG"
                    // gives ".png". A name with no dot makes LastIndexOf return -1, Substring then
                    // throws, and the remaining files are not processed.
                    string fileExt = filename.Substring(filename.LastIndexOf('.'), filename.Length - filename.LastIndexOf('.')).ToLower();

                    // JPEG banners are only moved, into the GetSubPath folder inside
                    // tempDirectory, and get no HTML page.
                    if (fileExt == ".jpg")
                    {
                        // перемещаем в temp
                        FileSystem.Rename(tempDirectory + filename, tempDirectory + AdvertisingHelper.GetSubPath() + "banner" + key.ToString() + ".jpg");
                    }

                    // These files stay in the root of tempDirectory under their new name, while
                    // their HTML page is written into the GetSubPath folder.
                    if (fileExt == ".png" || fileExt == ".gif" || fileExt == ".swf")
                    {
                        string ext = fileExt;

                        // перемещаем в temp с обновлением имени
                        FileSystem.Rename(tempDirectory + filename, tempDirectory + "banner" + key.ToString() + ext);

                        string width;
                        string height;
                        AdvertisingHelper.GetWidthAndHeight(key, out width, out height);

                        string content = htmlContent;
                        if (ext == ".swf")
                        {
                            content = htmlFlashContent;
                        }
                        // For key 2 and a .png file this yields src "banner2.png" with width 225
                        // and height 165.
                        string docContent = content.Replace("@param1", "banner" + key.ToString() + ext)
                            .Replace("@param2", width).Replace("@param3", height);

                        byte[] byteContent = Encoding.Default.GetBytes(docContent);
                        // File.Create replaces any page of the same name left from an earlier run.
                        FileStream f = File.Create(tempDirectory + AdvertisingHelper.GetSubPath() + "banner" + key.ToString() + ".html");
                        try
                        {
                            f.Write(byteContent, 0, byteContent.Length);

                        }
                        finally
                        {
                            if (f != null)
                            {
                                f.Dispose();
                            }
                        }
                    }
                }
            }
        }


        private void CheckDirectoriesAndFiles()
        {
            // Any exception from the directory or file calls is caught and ignored, so
            // construction still succeeds, and a missing file is tried again by the next instance.
            try
            {
                // проверим существует ли папка с файлами "в сети"
                if (!Directory.Exists(PATH))
                {
                    Directory.CreateDirectory(PATH);
                }

                // проверим наличие файла iepngfix
                if (!File.Exists(PATH + "iepngfix.htc"))
                {
                    // The stream is disposed at once to release its handle before WriteAllText
                    // opens the same path and fills the empty file with the component text.
                    File.Create(PATH + "iepngfix.htc").Dispose();
                    File.WriteAllText(PATH + "iepngfix.htc", iepngfixContent);
                }

                // проверим наличие прозрачного gif (используется в iepngfix.htc)
                if (!File.Exists(PATH + "transparent.gif"))
                {
                    // transparent.gif has to sit beside iepngfix.htc because the component script
                    // names it by relative path as the blank image it swaps in for PNGs.
                    File.Create(PATH + "transparent.gif").Dispose();
                    Properties.Resources.transparent.Save(PATH + "transparent.gif");
                }
            }
            catch { }
        }

    }
}
