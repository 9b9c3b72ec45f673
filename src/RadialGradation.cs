/*
 * Draws a radial gradient over each image or video frame by building a WPF RadialGradientBrush and
 * compositing it onto the GDI+ bitmap the host passes in. Initialize records the frame size and
 * the enum name lists, which GetDefaultProperty uses for the centre position and the selectable
 * lists, so Initialize has to run before GetDefaultProperty and ProcessingImage. ProcessingImage
 * finds each setting by its Japanese property name and turns the chosen type, phase, colours and
 * opacities into gradient stops. It then locks the bitmap, draws the frame and the gradient into a
 * DrawingVisual, renders that at 96 DPI and copies the pixels back into the locked buffer.
 * getKyumenLoopY is the only helper, and it supplies the weight curve for the 球面波ループ type.
 */
using nicoAE.Plugin.Controls;
using nicoAE.Plugin.Interface;
using nicoAE.Plugin.Property;
using nicoAE.Plugin.Utils;
using nicoAE.Plugin;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using MediaSize = System.Drawing.Size;
using DPoint = System.Windows.Point;
using Media = System.Windows.Media;
using Image = System.Drawing.Image;
using ImageData = System.Drawing.Imaging.BitmapData;
using ImageFormat = System.Drawing.Imaging.PixelFormat;
using ImageLock = System.Drawing.Imaging.ImageLockMode;

namespace Eltenix.WpfGradation
{
    /// <summary>
    /// The effect class for the host's IEffect contract. The only state kept between calls is what
    /// Initialize stores; each ProcessingImage call builds a new brush and visual from the
    /// properties it is given.
    /// </summary>
    public class RadialGradation : IEffect
    {
        /// <summary>
        /// Frame size taken from MediaInfo. Its only use is to put the default 位置 at the frame
        /// centre.
        /// </summary>
        private MediaSize mediaSize;
        /// <summary>
        /// Names of GH_GradationType in Enum.GetNames order, shown by the タイプ selector.
        /// ProcessingImage casts the selected index straight to GH_GradationType rather than
        /// looking the name up in this list.
        /// </summary>
        private String[] gh_gradationTypeNameList;
        /// <summary>
        /// Names of GH_RadialGradationSpreadMethod. ProcessingImage indexes this list with the
        /// selected value and parses that name into WPF's GradientSpreadMethod, so any name it
        /// parses has to be a valid WPF spread method name or Enum.Parse throws.
        /// </summary>
        private String[] gh_gradientSpreadNameList;
        /// <summary>
        /// Names of WPF's own ColorInterpolationMode, so a selected index maps back to the same WPF
        /// enum through Enum.Parse.
        /// </summary>
        private String[] colorInterpolationNameList;

        /// <summary>
        /// Cos関数を２回行う置き換え
        /// x:0〜1 yの値域も0〜1
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        /// <remarks>
        /// α＝円周率
        /// 　・y = cos(α * x) + 1
        /// x:0〜1
        /// l = 1 / (2 * α)
        /// 間隔は lsin-1(x / l) だが区間ごとに調べる
        /// 　・y = cos2/α(α * x) + 1
        /// x:0〜1
        /// l = 1 / α
        /// 間隔は lsin-1(x / l) だが区間ごとに調べる
        /// 　・y = cos4/α(α * x) + 1
        /// x:0〜1
        /// l = 2 / α
        /// 間隔は lsin-1(x / l) だが区間ごとに調べる
        /// </remarks>
        private double getKyumenLoopY(double x)
        {
            // Builds a closed loop from four quarter-ellipse arcs: y runs from 1 to 0.5 on [0,
            // 0.25], from 0.5 to 0 on (0.25, 0.5], from 0 to 0.5 on (0.5, 0.75] and from 0.5 to 1
            // on (0.75, 1]. Both ends therefore give 1 and the middle gives 0, with no jump where
            // the segments meet. Inputs outside 0 to 1 make the squared term exceed 1, and
            // Math.Sqrt then returns NaN.
            double y = 0;
            if (x <= 0.25)
            {
                // Example: x = 0.125 gives 4x = 0.5 and Sqrt(1 - 0.25) = 0.866, so y = 0.433 + 0.5
                // = 0.933.
                y = Math.Sqrt(1 - Math.Pow(x * 4, 2)) / 2 + 0.5;
            }
            else if (x <= 0.5)
            {
                // The argument runs from -1 just above x = 0.25 to 0 at x = 0.5, so the root grows
                // from 0 to 1 and y falls from 0.5 to 0.
                y = -Math.Sqrt(1 - Math.Pow((x - 0.25) * 4 - 1, 2)) / 2 + 0.5;
            }
            else if (x <= 0.75)
            {
                // Mirror of the second arc: y climbs from 0 at x = 0.5 back to 0.5 at x = 0.75.
                y = -Math.Sqrt(1 - Math.Pow((x - 0.5) * 4, 2)) / 2 + 0.5;
            }
            else
            {
                // Mirror of the first arc: y rises from 0.5 just after x = 0.75 to 1 at x = 1.
                // That matches the value at x = 0, so the curve can repeat.
                y = Math.Sqrt(1 - Math.Pow((x - 0.75) * 4 - 1, 2)) / 2 + 0.5;
            }

            return y;
        }

        /// <summary>
        /// Has to run before GetDefaultProperty, which reads mediaSize and the name lists. A later
        /// call replaces all four fields.
        /// </summary>
        public void Initialize(IHost host, MediaInfo info)
        {
            mediaSize = info.Size;

            // Enum.GetNames returns names ordered by their underlying values, so for enums
            // numbered from 0 upward the list index equals the value the selector saves.
            gh_gradationTypeNameList = Enum.GetNames(typeof(GH_GradationType));
            gh_gradientSpreadNameList = Enum.GetNames(typeof(GH_RadialGradationSpreadMethod));
            colorInterpolationNameList = Enum.GetNames(typeof(Media.ColorInterpolationMode));
        }


        /// <summary>
        /// Category and plugin name are fixed Japanese strings handed to the host.
        /// </summary>
        public string Category
        {
            get
            {
                return "描画";
            }
        }

        public string PluginName
        {
            get
            {
                return "放射状グラデーション(WPF)";
            }
        }

        /// <summary>
        /// Combines the Image and Video flags with a bitwise OR.
        /// </summary>
        public MediaType CorrespondingType
        {
            get
            {
                return MediaType.Image | MediaType.Video;
            }
        }


        /// <summary>
        /// Editors appear in the same order and with the same names as the properties from
        /// GetDefaultProperty. ProcessingImage finds values by name, so renaming a setting means
        /// renaming it here, in GetDefaultProperty and in the lookups in ProcessingImage.
        /// </summary>
        public IPropertyEditControl[] GetControls()
        {
            return new IPropertyEditControl[] {
                new BooleanEditControl("有効"),
                new RadianFEditControl("位相"),
                new SingleEditControl("全体不透明度"),
                new SizeFOrPointFEditControl("サイズ",SoPEditType.Size),
                new SizeFOrPointFEditControl("位置",SoPEditType.Point),
                new SizeFOrPointFEditControl("開始点Offset",SoPEditType.Point),
                new ColorEditControl("開始色"),
                new SingleEditControl("開始不透明度"),
                new ColorEditControl("終了色"),
                new SingleEditControl("終了不透明度"),
                new SelectableEditControl("タイプ"),
                new SelectableEditControl("拡散方法"),
                new Int32EditControl("分割数"),
                new SelectableEditControl("色補間モード")
            };
        }

        /// <summary>
        /// Default settings: disabled, full overall opacity, a 100 by 100 ellipse at the frame
        /// centre, white to black, the 線形 type, Ellipse spread, 10 divisions and
        /// SRgbLinearInterpolation.
        /// </summary>
        public IEffectProperty[] GetDefaultProperty()
        {
            // The centre uses integer division of the int frame size, so a 1921-pixel-wide frame
            // gets X = 960. 分割数 is used as a divisor later: Division - 1 in both 段階色 types and 2 *
            // Division - 2 in 段階色ループ. A value under 2 reaching ProcessingImage would therefore
            // divide by zero.
            return new IEffectProperty[] {
                new BooleanProperty("有効",false),
                new RadianFProperty("位相",0,0.0f),
                new SingleProperty("全体不透明度",100.0f,100.0f,0.0f),
                new SizeFProperty("サイズ",new SizeF(100.0f,100.0f),4000.0f,0,4000.0f,0),
                new PointFProperty("位置",new PointF(mediaSize.Width/2,mediaSize.Height/2), float.MaxValue, float.MinValue, float.MaxValue, float.MinValue),
                new PointFProperty("開始点Offset",new PointF(0,0), float.MaxValue, float.MinValue, float.MaxValue, float.MinValue),
                new ColorProperty("開始色",Color.White),
                new SingleProperty("開始不透明度",100.0f,100.0f,0.0f),
                new ColorProperty("終了色",Color.Black),
                new SingleProperty("終了不透明度",100.0f,100.0f,0.0f),
                new SelectableProperty("タイプ",gh_gradationTypeNameList,(int)GH_GradationType.線形),
                new SelectableProperty("拡散方法",gh_gradientSpreadNameList,(int)GH_RadialGradationSpreadMethod.Ellipse),
                new Int32Property("分割数",10,100,2),
                new SelectableProperty("色補間モード",colorInterpolationNameList,(int)Media.ColorInterpolationMode.SRgbLinearInterpolation)
            };
        }

        public KeyFrame[] GetPresetProperty(int index, string propertyName)
        {
            throw new NotImplementedException("//GetPresetProperty");
        }

        public bool PresetProperty
        {
            get
            {
                return false;
            }
        }

        public byte[] ProcessingAudio(byte[] audio, IEffectProperty[] property)
        {
            throw new NotImplementedException("//ProcessingAudio");
        }

        /// <summary>
        /// Draws the gradient onto image in place and returns that same Bitmap. The frame comes
        /// back untouched when the effect is off, when either size is zero, when the overall
        /// opacity is zero, or when both end opacities are zero. Stop offsets run from 0 at
        /// GradientOrigin to 1 at the ellipse edge. The phase, read as degrees, shifts a pattern
        /// outward by AngleD/360 of that span, and anything pushed past 1 wraps back toward the
        /// start.
        /// </summary>
        public Bitmap ProcessingImage(Bitmap image, IEffectProperty[] property)
        {
            // Maps each property name to its array index, so lookups do not depend on array order.
            // With duplicate names the last one wins, and a missing name throws
            // KeyNotFoundException at its lookup below.
            Dictionary<string, int> propertydict = new Dictionary<string, int>();
            for (int i = 0; i < property.Length; i++) propertydict[property[i].PropertyName] = i;

            bool IsVisible = ((BooleanProperty)property[propertydict["有効"]]).TypeSafeValue;
            // Every branch below treats this angle as degrees: it is compared with 180, brought
            // into range with ±360 and divided by 360 to give a stop offset.
            float Angle = ((RadianFProperty)property[propertydict["位相"]]).Angle;
            float opacity = ((SingleProperty)property[propertydict["全体不透明度"]]).TypeSafeValue;
            float scaleX = ((SizeFProperty)property[propertydict["サイズ"]]).Width;
            float scaleY = ((SizeFProperty)property[propertydict["サイズ"]]).Height;
            float posX = ((PointFProperty)property[propertydict["位置"]]).X;
            float posY = ((PointFProperty)property[propertydict["位置"]]).Y;
            float startOffsetX = ((PointFProperty)property[propertydict["開始点Offset"]]).X;
            float startOffsetY = ((PointFProperty)property[propertydict["開始点Offset"]]).Y;
            Color Start = ((ColorProperty)property[propertydict["開始色"]]).TypeSafeValue;
            // Opacities are percentages, and every use scales them by 2.55, so 100 becomes 255 and
            // 40 becomes 102 as a byte alpha.
            float Startop = ((SingleProperty)property[propertydict["開始不透明度"]]).TypeSafeValue;
            Color End = ((ColorProperty)property[propertydict["終了色"]]).TypeSafeValue;
            float Endop = ((SingleProperty)property[propertydict["終了不透明度"]]).TypeSafeValue;
            int k_type = ((SelectableProperty)property[propertydict["タイプ"]]).TypeSafeValue;
            int GradientSpreadMethod = ((SelectableProperty)property[propertydict["拡散方法"]]).TypeSafeValue;
            int Division = ((Int32Property)property[propertydict["分割数"]]).TypeSafeValue;
            int ColorInterpolationMode = ((SelectableProperty)property[propertydict["色補間モード"]]).TypeSafeValue;
            // Used only for its DpiX and DpiY when the locked pixels are wrapped for WPF. It is
            // disposed just before the method returns.
            Graphics g_before = Graphics.FromImage(image);

            if (IsVisible && scaleX != 0 && scaleY != 0 && opacity != 0)
            {
                // Drawing is skipped only when both end opacities are zero; a single transparent
                // end still draws.
                if (Startop != 0 || Endop != 0)
                {
                    Media.RadialGradientBrush RG = new Media.RadialGradientBrush();

                    // The overall opacity applies to the whole brush, on top of each stop's own
                    // alpha: 100 percent becomes 1.0.
                    RG.Opacity = opacity / 100;
                    // Converts the index to a name and the name back to the enum. The list came
                    // from this same WPF enum, so each index from the selector maps back to a
                    // defined mode.
                    RG.ColorInterpolationMode = (Media.ColorInterpolationMode)Enum.Parse(typeof(Media.ColorInterpolationMode),
                        colorInterpolationNameList[ColorInterpolationMode]);
                    // Absolute mapping puts Center, the radii and the origin in frame pixel units
                    // rather than fractions of the painted shape's bounds. That lets the brush
                    // line up with the ellipse drawn later at the same centre.
                    RG.MappingMode = Media.BrushMappingMode.Absolute;

                    RG.Center = new DPoint(posX, posY);
                    // サイズ is the full diameter, so a 100 by 60 size gives radii of 50 and 30.
                    RG.RadiusX = scaleX / 2;
                    RG.RadiusY = scaleY / 2;
                    // The offset moves only the point where offset 0 sits; the outer ellipse stays
                    // centred at 位置.
                    RG.GradientOrigin = new DPoint(posX + startOffsetX, posY + startOffsetY);

                    // Start minus End differences, which are later scaled by a weight in 0..1 and
                    // added to End. 減少球面波, Sin波ループ and 球面波ループ use them as set here, while 増加球面波,
                    // 段階色 and 段階色ループ reverse them to End minus Start.
                    double mRed = Start.R - End.R;
                    double mGreen = Start.G - End.G;
                    double mBlue = Start.B - End.B;
                    // Opacity difference in byte units: Startop 100 and Endop 0 give 255.
                    double opacity_step = (Startop - Endop) * 2.55;
                    double num;
                    Media.Color mColor = Media.Colors.Black;
                    double AngleD = 0;

                    // Each type fills RG.GradientStops. When the phase is nonzero, most types also
                    // place stops at 0 and 1 carrying the colour the shifted pattern has at the
                    // wrap point, so offsets that wrapped past 1 meet the start without a colour
                    // jump. The two 段階色 types add such stops only for the band that straddles 1.
                    switch ((GH_GradationType)k_type)
                    {
                        case GH_GradationType.線形:
                            // Adding 360 once maps a negative phase into 0..360; for example, -90
                            // becomes 270.
                            AngleD = Angle;
                            if (AngleD < 0)
                            {
                                AngleD += 360;
                            }

                            if (Angle != 0)
                            {
                                // num is how far from Start the seam colour lies, because the ramp
                                // that begins at the phase reaches offset 1 after (360 -
                                // AngleD)/360 of its length. AngleD = 90 gives num = 0.75, a
                                // colour three quarters of the way from Start to End.
                                num = (360 - AngleD) / 360;

                                // Alpha interpolates the percentages first and scales afterwards:
                                // Startop 100, Endop 0 and num 0.75 give 25 percent, which becomes
                                // byte 64.
                                mColor = Media.Color.FromArgb(
                                    (byte)Math.Round((Startop + (Endop - Startop) * (num)) * 2.55),
                                    (byte)Math.Round(Start.R + (End.R - Start.R) * (num)),
                                    (byte)Math.Round(Start.G + (End.G - Start.G) * (num)),
                                    (byte)Math.Round(Start.B + (End.B - Start.B) * (num)));

                                // The seam colour at 1 ends the ramp that began at Start, and the
                                // same colour at 0 begins the piece that finishes at End. With
                                // AngleD 90, that piece runs from offset 0 to 0.25.
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));

                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));

                                // End and Start share the phase offset, which gives a hard step
                                // from End back to Start where the ramp restarts.
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), (AngleD) / 360));

                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B), (AngleD) / 360));
                            }
                            else
                            {
                                // Phase 0 gives a plain two-stop ramp from Start at the origin to
                                // End at the edge.
                                RG.GradientStops.Add(new Media.GradientStop(Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B), 0));
                                RG.GradientStops.Add(new Media.GradientStop(Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), 1));
                            }
                            break;
                        case GH_GradationType.Sin波:
                            AngleD = Angle;

                            if (AngleD < 0)
                            {
                                AngleD += 360;
                            }

                            // The same Start minus End differences, recomputed here. The cosine
                            // weight below falls from 2 to 0 and is halved, so the colours move
                            // from Start to End.
                            mRed = Start.R - End.R;
                            mGreen = Start.G - End.G;
                            mBlue = Start.B - End.B;
                            opacity_step = (Startop - Endop) * 2.55;

                            double reiza;//３角関数を１回分の範囲に入れたときの値
                            if (Angle == 0)
                            {
                                // Division + 1 stops approximate a half-cosine ease: i = 0 gives
                                // Start and i = Division gives End.
                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数

                                    // Example with Division 10 and i = 5: Cos(π/2) = 0, so reiza =
                                    // 1 and the colour is End plus half the difference, the
                                    // midpoint.
                                    reiza = Math.Cos(Math.PI / Division * i) + 1;

                                    // Halving reiza keeps the weight within 0..1, so each channel
                                    // stays between its End and Start values and fits in a byte.
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((reiza) * (opacity_step) / 2 + Endop * 2.55),//アルファ値
                                        (byte)Math.Round((reiza) * (mRed) / 2 + End.R),//赤の値
                                        (byte)Math.Round((reiza) * (mGreen) / 2 + End.G),//緑の値
                                        (byte)Math.Round((reiza) * (mBlue) / 2 + End.B));//青の値

                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                            }
                            else
                            {
                                // End is pinned at the phase offset. The loop below stops one
                                // short of Division because the i = Division stop would wrap to
                                // this same offset with this same End colour.
                                num = AngleD / 360;
                                mColor = Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B);
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));

                                for (int i = 0; i < Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数

                                    reiza = Math.Cos(Math.PI / Division * i) + 1;

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((reiza) * (opacity_step) / 2 + Endop * 2.55),//アルファ値
                                        (byte)Math.Round((reiza) * (mRed) / 2 + End.R),//赤の値
                                        (byte)Math.Round((reiza) * (mGreen) / 2 + End.G),//緑の値
                                        (byte)Math.Round((reiza) * (mBlue) / 2 + End.B));//青の値

                                    // Shifts the offset by the phase and wraps it once; an offset
                                    // of exactly 1 is left at 1.
                                    num += AngleD / 360;
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }

                                // The colour the curve has at fraction (360 - AngleD)/360 of its
                                // length, which is where it crosses offset 1 after the shift.
                                // AngleD 90 gives Cos(0.75π) + 1 = 0.293, about 15 percent of the
                                // way from End toward Start.
                                reiza = Math.Cos(Math.PI * (360 - AngleD) / 360) + 1;

                                mColor = Media.Color.FromArgb(
                                    (byte)Math.Round((reiza) * (opacity_step) / 2 + Endop * 2.55),//アルファ値
                                    (byte)Math.Round((reiza) * (mRed) / 2 + End.R),//赤の値
                                    (byte)Math.Round((reiza) * (mGreen) / 2 + End.G),//緑の値
                                    (byte)Math.Round((reiza) * (mBlue) / 2 + End.B));//青の値

                                // The seam colour goes at both 0 and 1, so the wrapped and
                                // unwrapped parts of the curve meet without a jump.
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                            }
                            break;
                        case GH_GradationType.増加球面波:
                            // End minus Start here, so reiza weights the move from Start toward
                            // End.
                            mRed = End.R - Start.R;
                            mGreen = End.G - Start.G;
                            mBlue = End.B - Start.B;
                            opacity_step = (Endop - Startop) * 2.55;

                            if (Angle == 0)//分割グラデーション用 
                            {
                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数

                                    // A quarter circle rising from 0 at num 0 to 1 at num 1. At
                                    // num 0.5 it is Sqrt(0.75) = 0.866, so halfway out the colour
                                    // is already about 87 percent of the way to End.
                                    reiza = Math.Sqrt(1 - Math.Pow(num - 1, 2));

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Startop) * 2.55 + (reiza) * (opacity_step)),//アルファ値
                                        (byte)Math.Round(Start.R + (reiza) * (mRed)),//赤の値
                                        (byte)Math.Round(Start.G + (reiza) * (mGreen)),//緑の値
                                        (byte)Math.Round(Start.B + (reiza) * (mBlue)));//青の値

                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                // As in Sin波, End sits at the phase offset in place of the i =
                                // Division stop that the loop leaves out.
                                num = AngleD / 360;
                                mColor = Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B);
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));

                                for (int i = 0; i < Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数
                                    reiza = Math.Sqrt(1 - Math.Pow(num - 1, 2));

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Startop) * 2.55 + (reiza) * (opacity_step)),//アルファ値
                                        (byte)Math.Round(Start.R + (reiza) * (mRed)),//赤の値
                                        (byte)Math.Round(Start.G + (reiza) * (mGreen)),//緑の値
                                        (byte)Math.Round(Start.B + (reiza) * (mBlue)));//青の値

                                    num += AngleD / 360;
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                                // The seam fraction of the unshifted curve. For example, AngleD 90
                                // gives num 0.75 and reiza Sqrt(1 - 0.0625) = 0.968.
                                num = 1 - AngleD / 360;

                                reiza = Math.Sqrt(1 - Math.Pow(num - 1, 2));

                                mColor = Media.Color.FromArgb(
                                    (byte)Math.Round((Startop) * 2.55 + (reiza) * (opacity_step)),//アルファ値
                                    (byte)Math.Round(Start.R + (reiza) * (mRed)),//赤の値
                                    (byte)Math.Round(Start.G + (reiza) * (mGreen)),//緑の値
                                    (byte)Math.Round(Start.B + (reiza) * (mBlue)));//青の値

                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                            }
                            break;
                        case GH_GradationType.減少球面波:
                            // This type keeps the Start minus End differences set before the
                            // switch, so weight 1 means Start and weight 0 means End.
                            if (Angle == 0)//分割グラデーション用 
                            {
                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数
                                    // A quarter circle falling from 1 at num 0 to 0 at num 1. At
                                    // num 0.5 it is still 0.866, so the colour stays near Start
                                    // and drops toward End close to the edge.
                                    reiza = Math.Sqrt(1 - Math.Pow(num, 2));

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Endop) * 2.55 + (reiza) * opacity_step),//アルファ値
                                        (byte)Math.Round(End.R + (reiza) * mRed),//赤の値
                                        (byte)Math.Round(End.G + (reiza) * mGreen),//緑の値
                                        (byte)Math.Round(End.B + (reiza) * mBlue));//青の値

                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                // End is pinned at the phase, standing in for the i = Division
                                // stop (weight 0, so End), whose shifted offset would wrap to the
                                // same place.
                                num = AngleD / 360;
                                mColor = Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B);
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));

                                for (int i = 0; i < Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数
                                    reiza = Math.Sqrt(1 - Math.Pow(num, 2));

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Endop) * 2.55 + (reiza) * opacity_step),//アルファ値
                                        (byte)Math.Round(End.R + (reiza) * mRed),//赤の値
                                        (byte)Math.Round(End.G + (reiza) * mGreen),//緑の値
                                        (byte)Math.Round(End.B + (reiza) * mBlue));//青の値

                                    num += AngleD / 360;
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                                num = 1 - AngleD / 360;

                                // Seam colour: with AngleD 90, num is 0.75 and reiza is Sqrt(1 -
                                // 0.5625) = 0.661.
                                reiza = Math.Sqrt(1 - Math.Pow(num, 2));

                                mColor = Media.Color.FromArgb(
                                    (byte)Math.Round((Endop) * 2.55 + (reiza) * opacity_step),//アルファ値
                                    (byte)Math.Round(End.R + (reiza) * mRed),//赤の値
                                    (byte)Math.Round(End.G + (reiza) * mGreen),//緑の値
                                    (byte)Math.Round(End.B + (reiza) * mBlue));//青の値

                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                            }
                            break;
                        case GH_GradationType.段階色:
                            // End minus Start, so weight 0 is Start and weight 1 is End.
                            mRed = End.R - Start.R;
                            mGreen = End.G - Start.G;
                            mBlue = End.B - Start.B;
                            opacity_step = (Endop - Startop) * 2.55;

                            if (Angle == 0)
                            {
                                // Makes Division flat bands, each with two same-coloured stops at
                                // its edges. Neighbouring bands share an edge offset, so the
                                // colour changes in hard steps.
                                for (int i = 0; i < Division; i++)
                                {
                                    // The band colour weight is i/(Division - 1), so the first
                                    // band is Start and the last is End. With Division 4 the
                                    // weights are 0, 1/3, 2/3 and 1, and the bands span quarters
                                    // of the radius.
                                    num = (double)i / (Division - 1);
                                    //スタートからエンド
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round(Startop * 2.55 + (opacity_step) * num),
                                        (byte)Math.Round(Start.R + (mRed) * num),
                                        (byte)Math.Round(Start.G + (mGreen) * num),
                                        (byte)Math.Round(Start.B + (mBlue) * num));

                                    num = (1d / Division * i);
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                    num = (1d / Division * (i + 1));
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), AngleD / 360));//最初の設定の色(あとでループさせるために必要)

                                for (int i = 0; i < Division; i++)
                                {
                                    num = (double)i / (Division - 1);
                                    //スタートからエンド
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round(Startop * 2.55 + (opacity_step) * num),
                                        (byte)Math.Round(Start.R + (mRed) * num),
                                        (byte)Math.Round(Start.G + (mGreen) * num),
                                        (byte)Math.Round(Start.B + (mBlue) * num));

                                    // Band edges shifted by the phase but not yet wrapped, so num2
                                    // can pass 1 before num does.
                                    num = (1d / Division * i) + (AngleD / 360);
                                    double num2 = (1d / Division * (i + 1)) + (AngleD / 360);

                                    // A band that straddles offset 1 is split. It gets a stop at 1
                                    // and, unless its upper edge lands exactly on 1, another at 0
                                    // so the band continues from the start. Example: Division 4
                                    // and AngleD 90 put band 2 on 0.75 to 1.0, so it gets a stop
                                    // at 1 but none at 0.
                                    if (num < 1 && 1 <= num2)
                                    {
                                        RG.GradientStops.Add(new Media.GradientStop(mColor, 1));//scaleX位置にグラーデーションの色の初期値を
                                        if (num2 != 1)
                                        {
                                            RG.GradientStops.Add(new Media.GradientStop(mColor, 0));//発色がおかしくなるを防ぐ
                                        }
                                    }//scaleX位置にグラーデーションの色の初期値を
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                    if (num2 > 1)
                                    {
                                        num2 -= 1;
                                    }
                                    // The last band is End, and its upper edge would wrap onto the
                                    // phase offset, where the End stop added before the loop
                                    // already sits. No upper stop is added for it.
                                    if (i != Division - 1)
                                    {
                                        RG.GradientStops.Add(new Media.GradientStop(mColor, num2));
                                    }
                                }
                            }
                            break;
                        case GH_GradationType.線形ループ:
                            // Phase 0 gives one full loop: Start at the origin, End at half the
                            // radius, and Start again at the edge.
                            if (Angle == 0)
                            {
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B), 0));
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), 0.5));
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B), 1));
                            }
                            else if (AngleD == 180)
                            {
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), 0));
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B), 0.5));
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), 1));
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                // Start goes at the phase and End half a loop away. End's position
                                // wraps by subtracting 0.5 instead of adding it once the phase is
                                // 180 or more.
                                RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B), AngleD / 360));

                                if (AngleD < 180)
                                {
                                    RG.GradientStops.Add(new Media.GradientStop(
                                        Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), AngleD / 360 + 0.5));
                                }
                                else
                                {
                                    RG.GradientStops.Add(new Media.GradientStop(
                                        Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), AngleD / 360 - 0.5));
                                }

                                // The seam colour depends on which leg crosses the wrap point.
                                // Below 180 it is on the End-to-Start leg, (180 - AngleD)/180 of
                                // the way back to Start; from 180 up it is on the Start-to-End
                                // leg, (360 - AngleD)/180 toward End. Example: AngleD 90 puts
                                // Start at 0.25 and End at 0.75, and the seam is halfway from End
                                // to Start.
                                if (AngleD < 180)
                                {
                                    num = (360 - (AngleD + 180)) / 180;
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Endop + (Startop - Endop) * (num)) * 2.55),
                                        (byte)Math.Round(End.R + (Start.R - End.R) * (num)),
                                        (byte)Math.Round(End.G + (Start.G - End.G) * (num)),
                                        (byte)Math.Round(End.B + (Start.B - End.B) * (num)));
                                }
                                else
                                {
                                    num = (360 - AngleD) / 180;
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Startop + (Endop - Startop) * (num)) * 2.55),
                                        (byte)Math.Round(Start.R + (End.R - Start.R) * (num)),
                                        (byte)Math.Round(Start.G + (End.G - Start.G) * (num)),
                                        (byte)Math.Round(Start.B + (End.B - Start.B) * (num)));
                                }

                                // The same colour at both ends joins the two wrapped pieces.
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));
                            }
                            break;
                        case GH_GradationType.Sin波ループ:
                            if (Angle == 0)
                            {
                                // One full cosine period across the radius, with Start at 0 and 1
                                // and End at the middle. Division 10 and i = 5 give Cos(π) + 1 =
                                // 0, exactly End at 0.5.
                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数
                                    double reiza2 = Math.Cos(Math.PI / Division * 2 * i) + 1;

                                    // The differences used here are the Start minus End values set
                                    // before the switch, since this case does not recompute them.
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((reiza2) * (opacity_step) / 2 + Endop * 2.55),//アルファ値
                                        (byte)Math.Round((reiza2) * (mRed) / 2 + End.R),//赤の値
                                        (byte)Math.Round((reiza2) * (mGreen) / 2 + End.G),//緑の値
                                        (byte)Math.Round((reiza2) * (mBlue) / 2 + End.B));//青の値

                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                // Unlike the other shifted types, this loop includes i = Division.
                                // That stop's offset, 1 + AngleD/360, wraps onto the i = 0 offset,
                                // and its colour is the same Start.
                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数

                                    double reiza2 = Math.Cos(Math.PI / Division * 2 * i) + 1;

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((reiza2) * (opacity_step) / 2 + Endop * 2.55),//アルファ値
                                        (byte)Math.Round((reiza2) * (mRed) / 2 + End.R),//赤の値
                                        (byte)Math.Round((reiza2) * (mGreen) / 2 + End.G),//緑の値
                                        (byte)Math.Round((reiza2) * (mBlue) / 2 + End.B));//青の値

                                    num += AngleD / 360;
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                                // Seam colour at fraction 1 - AngleD/360 of the period, turned
                                // into radians by the 2π factor. AngleD 90 gives Cos(1.5π) + 1 =
                                // 1, the midpoint of Start and End.
                                num = 1 - AngleD / 360;

                                num = Math.PI * num * 2;
                                reiza = Math.Cos(num) + 1;

                                mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((reiza) * (opacity_step) / 2 + Endop * 2.55),//アルファ値
                                        (byte)Math.Round((reiza) * (mRed) / 2 + End.R),//赤の値
                                        (byte)Math.Round((reiza) * (mGreen) / 2 + End.G),//緑の値
                                        (byte)Math.Round((reiza) * (mBlue) / 2 + End.B));//青の値

                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                            }

                            // Half a period after the phase is where the cosine reaches End. A
                            // stop there pins End even when Division is odd and no loop stop lands
                            // on that point. Angle 90 gives AngleD 270 and offset 0.75, the same
                            // place as the shifted trough at 0.5 + 0.25.
                            AngleD = Angle + 180;

                            if (AngleD < 0)
                            {
                                AngleD += 360;
                            }

                            // Phases above 180 push the sum past 360, and one subtraction brings
                            // it back. A sum of exactly 360 is left alone and becomes offset 1.
                            if (AngleD > 360)
                            {
                                AngleD -= 360;
                            }

                            RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), AngleD / 360));

                            break;
                        case GH_GradationType.球面波ループ:
                            // Uses getKyumenLoopY as the weight on the Start minus End differences
                            // from before the switch. This puts Start at both ends and End at the
                            // middle, with rounder shoulders than the cosine; num 0.125 gives
                            // weight 0.933.
                            if (Angle == 0)
                            {
                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数
                                    reiza = getKyumenLoopY(num);

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Endop) * 2.55 + (reiza) * opacity_step),//アルファ値
                                        (byte)Math.Round(End.R + (reiza) * mRed),//赤の値
                                        (byte)Math.Round(End.G + (reiza) * mGreen),//緑の値
                                        (byte)Math.Round(End.B + (reiza) * mBlue));//青の値

                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                for (int i = 0; i <= Division; i++)
                                {
                                    num = (double)1 / Division * i;//分割数の整数倍の値 0から1.00までの等差数列で出力 等差:1÷分割数

                                    reiza = getKyumenLoopY(num);

                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Endop) * 2.55 + (reiza) * opacity_step),//アルファ値
                                        (byte)Math.Round(End.R + (reiza) * mRed),//赤の値
                                        (byte)Math.Round(End.G + (reiza) * mGreen),//緑の値
                                        (byte)Math.Round(End.B + (reiza) * mBlue));//青の値

                                    num += AngleD / 360;
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                }
                                // Seam colour: the weight at fraction 1 - AngleD/360. AngleD 90
                                // gives getKyumenLoopY(0.75) = 0.5, halfway between End and Start.
                                num = 1 - AngleD / 360;

                                reiza = getKyumenLoopY(num);

                                mColor = Media.Color.FromArgb(
                                        (byte)Math.Round((Endop) * 2.55 + (reiza) * opacity_step),//アルファ値
                                        (byte)Math.Round(End.R + (reiza) * mRed),//赤の値
                                        (byte)Math.Round(End.G + (reiza) * mGreen),//緑の値
                                        (byte)Math.Round(End.B + (reiza) * mBlue));//青の値

                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                            }

                            // As in the Sin波ループ type, an end stop is added half a cycle from the
                            // phase.
                            AngleD = Angle + 180;

                            if (AngleD < 0)
                            {
                                AngleD += 360;
                            }

                            if (AngleD > 360)
                            {
                                AngleD -= 360;
                            }

                            RG.GradientStops.Add(new Media.GradientStop(
                                    Media.Color.FromArgb((byte)Math.Round(Endop * 2.55), End.R, End.G, End.B), AngleD / 360));

                            break;
                        case GH_GradationType.段階色ループ:
                            //ここから計算式が変わり段階色の亜種的なものになる
                            int multipleNumber = (Division - 2) * 2 + 2;//これを配列の数にする
                            // multipleNumber counts 2 * Division - 2 band widths: Division - 1
                            // steps out from Start to End and Division - 1 back, with the Start
                            // band split into halves at 0 and 1 so the loop closes inside it.
                            // Division 4 gives 6 widths of 1/6: Start on 0 to 1/12, then weights
                            // 1/3, 2/3, End centred at 0.5, 2/3, 1/3, and Start again from 11/12
                            // to 1.
                            mRed = End.R - Start.R;
                            mGreen = End.G - Start.G;
                            mBlue = End.B - Start.B;
                            opacity_step = (Endop - Startop) * 2.55;

                            if (Angle == 0)
                            {
                                mColor = Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B);

                                // First half band: Start from 0 to half a band width.
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 0));//グラデーションの初期地点
                                num = (1d / multipleNumber * 0.5);
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));

                                for (int i = 1; i < Division; i++)
                                {
                                    // Outward leg for i = 1 to Division - 1, with weight
                                    // i/(Division - 1), so the last step is End. Each band is
                                    // centred at i/multipleNumber.
                                    num = (double)i / (Division - 1);
                                    //スタートからエンド
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round(Startop * 2.55 + (opacity_step) * num),
                                        (byte)Math.Round(Start.R + (mRed) * num),
                                        (byte)Math.Round(Start.G + (mGreen) * num),
                                        (byte)Math.Round(Start.B + (mBlue) * num));

                                    num = (1d / multipleNumber * (i - 0.5));
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                    double num2 = (1d / multipleNumber * (i + 0.5));
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num2));
                                }

                                // Reversed differences for the return leg, so the weights now
                                // measure the move from End back toward Start.
                                mRed = Start.R - End.R;
                                mGreen = Start.G - End.G;
                                mBlue = Start.B - End.B;
                                opacity_step = (Startop - Endop) * 2.55;

                                for (int i = Division; i < multipleNumber; i++)
                                {
                                    // The weight (i - Division + 1)/(Division - 1) runs from
                                    // 1/(Division - 1) up to (Division - 2)/(Division - 1). It
                                    // stops one step short of Start because the closing half band
                                    // supplies Start.
                                    num = (double)(i - Division + 1) / (Division - 1);
                                    //スタートからエンド
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round(Endop * 2.55 + (opacity_step) * num),
                                        (byte)Math.Round(End.R + (mRed) * num),
                                        (byte)Math.Round(End.G + (mGreen) * num),
                                        (byte)Math.Round(End.B + (mBlue) * num));

                                    num = (1d / multipleNumber * (i - 0.5));
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                    double num2 = (1d / multipleNumber * (i + 0.5));
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num2));
                                }

                                mColor = Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B);

                                // Closing half band of Start, from multipleNumber - 0.5 widths up
                                // to 1, which meets the opening half band across the seam.
                                num = (1d / multipleNumber * (multipleNumber - 0.5));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                RG.GradientStops.Add(new Media.GradientStop(mColor, 1));
                            }
                            else
                            {
                                AngleD = Angle;

                                if (AngleD < 0)
                                {
                                    AngleD += 360;
                                }

                                mColor = Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B);

                                // The opening half band is shifted by the phase, and the straddle
                                // check splits it across 1 in the same way as in the 段階色 type.
                                num = AngleD / 360;
                                double num2 = (1d / multipleNumber * 0.5) + (AngleD / 360);
                                if (num < 1 && 1 <= num2)
                                {
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, 1));//scaleX位置にグラーデーションの色の初期値を
                                    if (num2 != 1)
                                    {
                                        RG.GradientStops.Add(new Media.GradientStop(mColor, 0));//発色がおかしくなるを防ぐ
                                    }
                                }
                                if (num > 1)
                                {
                                    num -= 1;
                                }
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                if (num2 > 1)
                                {
                                    num2 -= 1;
                                }
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num2));

                                for (int i = 1; i < Division; i++)
                                {
                                    num = (double)i / (Division - 1);
                                    //スタートからエンド
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round(Startop * 2.55 + (opacity_step) * num),
                                        (byte)Math.Round(Start.R + (mRed) * num),
                                        (byte)Math.Round(Start.G + (mGreen) * num),
                                        (byte)Math.Round(Start.B + (mBlue) * num));

                                    // The same band centres as in the phase-0 path, shifted by
                                    // AngleD/360 before the straddle test and the single wrap.
                                    num = (1d / multipleNumber * (i - 0.5)) + (AngleD / 360);
                                    num2 = (1d / multipleNumber * (i + 0.5)) + (AngleD / 360);

                                    if (num < 1 && 1 <= num2)
                                    {
                                        RG.GradientStops.Add(new Media.GradientStop(mColor, 1));//scaleX位置にグラーデーションの色の初期値を
                                        if (num2 != 1)
                                        {
                                            RG.GradientStops.Add(new Media.GradientStop(mColor, 0));//発色がおかしくなるを防ぐ
                                        }
                                    }//scaleX位置にグラーデーションの色の初期値を
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                    if (num2 > 1)
                                    {
                                        num2 -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num2));
                                }

                                mRed = Start.R - End.R;
                                mGreen = Start.G - End.G;
                                mBlue = Start.B - End.B;
                                opacity_step = (Startop - Endop) * 2.55;

                                for (int i = Division; i < multipleNumber; i++)
                                {
                                    num = (double)(i - Division + 1) / (Division - 1);
                                    //スタートからエンド
                                    mColor = Media.Color.FromArgb(
                                        (byte)Math.Round(Endop * 2.55 + (opacity_step) * num),
                                        (byte)Math.Round(End.R + (mRed) * num),
                                        (byte)Math.Round(End.G + (mGreen) * num),
                                        (byte)Math.Round(End.B + (mBlue) * num));

                                    num = (1d / multipleNumber * (i - 0.5)) + (AngleD / 360);
                                    num2 = (1d / multipleNumber * (i + 0.5)) + (AngleD / 360);

                                    if (num < 1 && 1 <= num2)
                                    {
                                        RG.GradientStops.Add(new Media.GradientStop(mColor, 1));//scaleX位置にグラーデーションの色の初期値を
                                        if (num2 != 1)
                                        {
                                            RG.GradientStops.Add(new Media.GradientStop(mColor, 0));//発色がおかしくなるを防ぐ
                                        }
                                    }//scaleX位置にグラーデーションの色の初期値を
                                    if (num > 1)
                                    {
                                        num -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                    if (num2 > 1)
                                    {
                                        num2 -= 1;
                                    }
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, num2));
                                }

                                mColor = Media.Color.FromArgb((byte)Math.Round(Startop * 2.55), Start.R, Start.G, Start.B);

                                num = (1d / multipleNumber * (multipleNumber - 0.5)) + (AngleD / 360);
                                // Here the closing half band ends at 1 + AngleD/360. When it
                                // straddles 1, both 1 and 0 get Start, and its wrapped upper edge
                                // lands on the phase offset where the opening half band begins.
                                num2 = (1d) + (AngleD / 360);

                                if (num < 1 && 1 <= num2)
                                {
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, 1));//scaleX位置にグラーデーションの色の初期値を
                                    RG.GradientStops.Add(new Media.GradientStop(mColor, 0));//発色がおかしくなるを防ぐ
                                }
                                if (num > 1)
                                {
                                    num -= 1;
                                }
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num));
                                if (num2 > 1)
                                {
                                    num2 -= 1;
                                }
                                RG.GradientStops.Add(new Media.GradientStop(mColor, num2));
                            }
                            break;
                    }

                    // Locks the whole frame for reading and writing in premultiplied ARGB to match
                    // WPF's Pbgra32. The lock stays held until UnlockBits below, because the same
                    // buffer is first read into the BitmapSource and then overwritten with the
                    // rendered result.
                    ImageData bitmaplock = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLock.ReadWrite, ImageFormat.Format32bppPArgb);

                    // BitmapSource.Create is given the locked GDI+ buffer as Pbgra32. The lock is
                    // premultiplied, so the frame's BGRA bytes are read as they lie. The buffer size
                    // width*height*4 assumes the stride is exactly width*4, which is what a 32bpp
                    // lock gives.
                    Media.Imaging.BitmapSource bitmap = Media.Imaging.BitmapSource.Create(
                        image.Width, image.Height, g_before.DpiX, g_before.DpiY,
                        Media.PixelFormats.Pbgra32, null, bitmaplock.Scan0, image.Width * image.Height * 4, bitmaplock.Stride);

                    // Everything drawn through dc is recorded into drawingVisual until Close. The
                    // frame is drawn first and the gradient on top, so the stop alphas and the
                    // brush opacity decide how much of the frame shows through.
                    Media.DrawingVisual drawingVisual = new Media.DrawingVisual();
                    Media.DrawingContext dc = drawingVisual.RenderOpen();

                    // The explicit rectangle draws the frame at exactly width by height units,
                    // whatever DPI the BitmapSource carries, so it lines up with the 96 DPI render
                    // target.
                    dc.DrawImage(bitmap, new System.Windows.Rect(0, 0, image.Width, image.Height));

                    // The Ellipse choice paints only inside the gradient ellipse. Any other choice
                    // paints the whole frame, with the area past offset 1 coloured according to
                    // the selected spread method.
                    switch (GradientSpreadMethod)
                    {
                        case (int)GH_RadialGradationSpreadMethod.Ellipse:
                            // Ellipse is not a WPF spread method, so the name at the Pad value's
                            // index is parsed instead.
                            RG.SpreadMethod = (Media.GradientSpreadMethod)Enum.Parse(typeof(Media.GradientSpreadMethod), gh_gradientSpreadNameList[(int)GH_RadialGradationSpreadMethod.Pad]);
                            // Uses the same centre and radii as the brush, so offset 1 falls on
                            // the drawn edge and nothing outside the ellipse is painted.
                            dc.DrawEllipse(RG, null, new DPoint(posX, posY), (scaleX / 2), (scaleY / 2));
                            break;
                        default:
                            // Covers the whole frame. With Absolute mapping, the brush stays where
                            // 位置 and サイズ put it rather than stretching to the rectangle.
                            dc.DrawRectangle(RG, null, new System.Windows.Rect(0, 0, image.Width, image.Height));
                            RG.SpreadMethod = (Media.GradientSpreadMethod)Enum.Parse(typeof(Media.GradientSpreadMethod), gh_gradientSpreadNameList[GradientSpreadMethod]);
                            break;
                    }

                    // Recording has to be closed before rtb.Render can use the visual.
                    dc.Close();//DraingContentのClose()

                    // The target uses the same size and pixel format as the source at 96 DPI, where
                    // one unit is one pixel. At any other DPI the rendered visual would be scaled
                    // against the frame.
                    Media.Imaging.RenderTargetBitmap rtb = new Media.Imaging.RenderTargetBitmap(image.Width, image.Height, 96, 96, Media.PixelFormats.Pbgra32);
                    // Rendering the visual produces the frame with the gradient composited over
                    // it, so the copy back replaces every pixel, not only those under the
                    // gradient.
                    rtb.Render(drawingVisual);
                    IntPtr pixelPtr = bitmaplock.Scan0;
                    int bitmapSize = (image.Width * image.Height) * 4;
                    byte[] bitmapdata = new byte[bitmapSize];
                    // Reads all rendered pixels, with a row stride of PixelWidth * 4, into a
                    // managed array before they are written into the locked frame buffer.
                    rtb.CopyPixels(bitmapdata, rtb.PixelWidth * 4, 0);
                    Marshal.Copy(bitmapdata, 0, pixelPtr, bitmapSize);
                    // Unlocking commits the written buffer to image, which is then returned as the
                    // effect output.
                    image.UnlockBits(bitmaplock);
                }
            }
            // Reached on both the drawing path and the early-skip path; image itself is left for
            // the caller to manage.
            g_before.Dispose();
            return image;
        }


        /// <summary>
        /// There is nothing to release: the fields hold only a size and string arrays, and the GDI+
        /// and WPF objects are all local to ProcessingImage.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
