// A stand-in for the host program's plug-in API, which can't be had here: only the members that
// the effects call. Each editor keeps the name of the property it edits; nothing is shown.
using nicoAE.Plugin.Interface;

namespace nicoAE.Plugin.Controls
{
    public class BooleanEditControl : IPropertyEditControl
    {
        public BooleanEditControl(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }

    public class RadianFEditControl : IPropertyEditControl
    {
        public RadianFEditControl(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }

    public class SingleEditControl : IPropertyEditControl
    {
        public SingleEditControl(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }

    public class ColorEditControl : IPropertyEditControl
    {
        public ColorEditControl(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }

    public class SelectableEditControl : IPropertyEditControl
    {
        public SelectableEditControl(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }

    public class Int32EditControl : IPropertyEditControl
    {
        public Int32EditControl(string propertyName) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }

    /// <summary>
    /// Which of the two the editor shows.
    /// </summary>
    public enum SoPEditType
    {
        Size,
        Point,
    }

    public class SizeFOrPointFEditControl : IPropertyEditControl
    {
        public SizeFOrPointFEditControl(string propertyName, SoPEditType editType) { PropertyName = propertyName; }
        public string PropertyName { get; }
    }
}
