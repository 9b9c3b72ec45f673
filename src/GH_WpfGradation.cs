using System.Windows;

namespace Eltenix.WpfGradation
{
    /// <summary>
    /// Gradient styles, numbered 0 to 8 in declaration order because no values are given.
    /// Reordering or inserting a member shifts the numbers of every member after it. The five plain
    /// styles come first and the four looping styles follow. Both spherical-wave styles, outward
    /// and inward, have only the single looping form 球面波ループ.
    /// </summary>
    internal enum GH_GradationType
    {
        /// <summary>
        /// 線形グラデーション
        /// </summary>
        線形,
        /// <summary>
        /// Sin波模様グラデーション
        /// </summary>
        Sin波,
        /// <summary>
        /// 外側拡張球面波グラデーション
        /// </summary>
        増加球面波,
        /// <summary>
        /// 内側拡張球面波グラデーション
        /// </summary>
        減少球面波,
        /// <summary>
        /// 段階グラデーション
        /// </summary>
        段階色,
        /// <summary>
        /// ループ式線形グラデーション
        /// </summary>
        線形ループ,
        /// <summary>
        /// ループ式Sin波模様グラデーション
        /// </summary>
        Sin波ループ,
        /// <summary>
        /// ループ式球面波グラデーション
        /// </summary>
        球面波ループ,
        /// <summary>
        /// ループ式段階色グラデーション
        /// </summary>
        段階色ループ,
    }

    /// <summary>
    /// 線形グラデーションの拡張方法
    /// </summary>
    internal enum GH_LinearGradationSpreadMethod
    {
        /// <summary>
        /// 通常通り
        /// </summary>
        Pad,
        /// <summary>
        /// 始点・終点を鏡像対称
        /// </summary>
        Reflect,
        /// <summary>
        /// 始点・終点の色で延長
        /// </summary>
        Repeat,
        /// <summary>
        /// 終点から始点
        /// </summary>
        PtoP,
    }

    /// <summary>
    /// 球面波グラデーションの拡張方法
    /// </summary>
    internal enum GH_RadialGradationSpreadMethod
    {
        /// <summary>
        /// 通常通り
        /// </summary>
        Pad,
        /// <summary>
        /// 始点・終点を鏡像対称
        /// </summary>
        Reflect,
        /// <summary>
        /// 中心円の色で延長
        /// </summary>
        Repeat,
        /// <summary>
        /// objに外接する楕円
        /// </summary>
        Ellipse,
    }
}
