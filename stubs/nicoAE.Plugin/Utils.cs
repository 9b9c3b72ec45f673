// A stand-in for the host program's plug-in API, which can't be had here: only the members that
// the effects call.
using System;
using System.Drawing;

namespace nicoAE.Plugin.Utils
{
    /// <summary>
    /// The media that the effect is applied to.
    /// </summary>
    public class MediaInfo
    {
        public MediaInfo(Size size)
        {
            Size = size;
        }

        public Size Size { get; }
    }

    /// <summary>
    /// The kinds of media an effect handles.
    /// </summary>
    [Flags]
    public enum MediaType
    {
        Image = 1,
        Video = 2,
    }

    /// <summary>
    /// A preset value. The effects offer no presets, so it holds nothing here.
    /// </summary>
    public class KeyFrame
    {
    }
}
