using System;
using System.Drawing;
using System.IO;

namespace GUIModel.Properties
{
    /// <summary>
    /// Ресурсы сборки. Вместо Resources.Designer.cs, у которого нет .resx:
    /// прозрачный однопиксельный GIF для iepngfix.
    /// </summary>
    internal static class Resources
    {
        private const string TransparentGif = "R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7";

        internal static Bitmap transparent
        {
            get { return new Bitmap(new MemoryStream(Convert.FromBase64String(TransparentGif))); }
        }
    }
}
