// A stand-in for the host program's plug-in API, which can't be had here: only the members that
// the effects call.
using System;
using System.Drawing;
using nicoAE.Plugin.Utils;

namespace nicoAE.Plugin.Interface
{
    /// <summary>
    /// An effect that the host loads. The host calls Initialize, GetControls and
    /// GetDefaultProperty, then ProcessingImage for each frame.
    /// </summary>
    public interface IEffect : IDisposable
    {
        string Category { get; }
        string PluginName { get; }
        void Initialize(IHost host, MediaInfo info);
        MediaType CorrespondingType { get; }
        IPropertyEditControl[] GetControls();
        IEffectProperty[] GetDefaultProperty();
        KeyFrame[] GetPresetProperty(int index, string propertyName);
        bool PresetProperty { get; }
        byte[] ProcessingAudio(byte[] audio, IEffectProperty[] property);
        Bitmap ProcessingImage(Bitmap image, IEffectProperty[] property);
    }

    /// <summary>
    /// The host program. The effects call nothing on it.
    /// </summary>
    public interface IHost
    {
    }

    /// <summary>
    /// The editor that the host shows for one property.
    /// </summary>
    public interface IPropertyEditControl
    {
        string PropertyName { get; }
    }

    /// <summary>
    /// One property value, found by its name.
    /// </summary>
    public interface IEffectProperty
    {
        string PropertyName { get; }
    }
}
