// A stand-in for the host program's plug-in API, which can't be had here: only the members that
// the effects call. Each property holds its name and the value it was built with; the ranges that
// the host's editors use are taken but not kept, and nothing is clamped.
using System.Drawing;
using nicoAE.Plugin.Interface;

namespace nicoAE.Plugin.Property
{
    public class BooleanProperty : IEffectProperty
    {
        public BooleanProperty(string propertyName, bool value)
        {
            PropertyName = propertyName;
            TypeSafeValue = value;
        }

        public string PropertyName { get; }
        public bool TypeSafeValue { get; }
    }

    public class RadianFProperty : IEffectProperty
    {
        /// <summary>
        /// angle is in degrees, as the effects read it back.
        /// </summary>
        public RadianFProperty(string propertyName, float angle, float range)
        {
            PropertyName = propertyName;
            Angle = angle;
        }

        public string PropertyName { get; }
        public float Angle { get; }
    }

    public class SingleProperty : IEffectProperty
    {
        public SingleProperty(string propertyName, float value, float maximum, float minimum)
        {
            PropertyName = propertyName;
            TypeSafeValue = value;
        }

        public string PropertyName { get; }
        public float TypeSafeValue { get; }
    }

    public class Int32Property : IEffectProperty
    {
        public Int32Property(string propertyName, int value, int maximum, int minimum)
        {
            PropertyName = propertyName;
            TypeSafeValue = value;
        }

        public string PropertyName { get; }
        public int TypeSafeValue { get; }
    }

    public class ColorProperty : IEffectProperty
    {
        public ColorProperty(string propertyName, Color value)
        {
            PropertyName = propertyName;
            TypeSafeValue = value;
        }

        public string PropertyName { get; }
        public Color TypeSafeValue { get; }
    }

    /// <summary>
    /// TypeSafeValue is the index of the selected item.
    /// </summary>
    public class SelectableProperty : IEffectProperty
    {
        public SelectableProperty(string propertyName, string[] items, int index)
        {
            PropertyName = propertyName;
            TypeSafeValue = index;
        }

        public string PropertyName { get; }
        public int TypeSafeValue { get; }
    }

    public class PointFProperty : IEffectProperty
    {
        public PointFProperty(string propertyName, PointF value, float maximumX, float minimumX, float maximumY, float minimumY)
        {
            PropertyName = propertyName;
            X = value.X;
            Y = value.Y;
        }

        public string PropertyName { get; }
        public float X { get; }
        public float Y { get; }
    }

    public class SizeFProperty : IEffectProperty
    {
        public SizeFProperty(string propertyName, SizeF value, float maximumWidth, float minimumWidth, float maximumHeight, float minimumHeight)
        {
            PropertyName = propertyName;
            Width = value.Width;
            Height = value.Height;
        }

        public string PropertyName { get; }
        public float Width { get; }
        public float Height { get; }
    }
}
