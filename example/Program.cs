using System;
using System.Drawing;
using System.Drawing.Imaging;
using nicoAE.Plugin.Interface;
using nicoAE.Plugin.Property;
using nicoAE.Plugin.Utils;

namespace Eltenix.WpfGradation.Example
{
    /// <summary>
    /// Does the host's part: each effect draws over one frame, which is saved as a PNG.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            Size size = new Size(320, 180);
            foreach (IEffect effect in new IEffect[] { new LinearGradation(), new RadialGradation() })
            {
                Console.WriteLine(effect.PluginName);
                effect.Initialize(null, new MediaInfo(size));
                effect.GetControls();
                IEffectProperty[] property = effect.GetDefaultProperty();
                // 有効 is off by default, and then nothing is drawn.
                for (int i = 0; i < property.Length; i++)
                {
                    if (property[i].PropertyName == "有効")
                        property[i] = new BooleanProperty("有効", true);
                }

                using (Bitmap frame = new Bitmap(size.Width, size.Height))
                {
                    effect.ProcessingImage(frame, property).Save(effect.GetType().Name + ".png", ImageFormat.Png);
                }
                effect.Dispose();
            }
        }
    }
}
