/*
 * Paints a linear gradient over each image frame with WPF and writes the result back into the same
 * GDI+ bitmap. Initialize must run first, because it records the media size and fills the enum
 * name arrays that GetDefaultProperty and ProcessingImage index into. GetControls and
 * GetDefaultProperty describe the same fourteen settings in the same order. ProcessingImage finds
 * each value by its property name, builds a LinearGradientBrush whose stops depend on the chosen
 * gradient type and phase, and renders that brush over the original pixels. When the phase is
 * nonzero, the stop offsets are shifted by phase/360 and wrapped back into 0..1, with extra stops
 * at 0 and 1 so that the colours meet where the pattern wraps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using nicoAE.Plugin.Interface;
using nicoAE.Plugin.Utils;
using WpfColor = System.Windows.Media.Color;
using WpfColors = System.Windows.Media.Colors;
using WpfBrush = System.Windows.Media.Brush;
using GradientStop = System.Windows.Media.GradientStop;
using BrushMappingMode = System.Windows.Media.BrushMappingMode;
using GradientSpreadMethod = System.Windows.Media.GradientSpreadMethod;
using WpfColorInterpolationMode = System.Windows.Media.ColorInterpolationMode;
using WpfLinearGradientBrush = System.Windows.Media.LinearGradientBrush;
using WpfPoint = System.Windows.Point;
using WpfRect = System.Windows.Rect;
using WpfPen = System.Windows.Media.Pen;
using WpfImageSource = System.Windows.Media.ImageSource;
using WpfVisual = System.Windows.Media.Visual;
using WpfDrawingVisual = System.Windows.Media.DrawingVisual;
using WpfDrawingContext = System.Windows.Media.DrawingContext;
using WpfImaging = System.Windows.Media.Imaging;


namespace Eltenix.WpfGradation
{
    public class LinearGradation : IEffect, IDisposable
    {
        #region 線形グラデーション設定項目

        /// <summary>
        /// Frame size taken from MediaInfo in Initialize. GetDefaultProperty uses it to place the
        /// default start and end points and to size the default line width, so it is still the zero
        /// Size until Initialize has run.
        /// </summary>
        private Size mediaSize;//メディアのサイズ

        //列挙型と画面で表示する名前の関連付けを配列で行うことで柔軟に編集ができる
        //DropDownListとかで必要になるので。
        private string[] gh_gradationTypeNameList;
        /// <summary>
        /// Like gh_gradationTypeNameList above, these arrays are filled in Initialize. This one
        /// holds the GH_LinearGradationSpreadMethod names in Enum.GetNames order. The 拡散方法 setting
        /// stores an index into it, and ProcessingImage parses the name at that index as a WPF
        /// GradientSpreadMethod.
        /// </summary>
        private string[] gh_gradientSpreadNameList;
        /// <summary>
        /// Names of the WPF ColorInterpolationMode values. The 色補間モード setting stores a position in
        /// this array, and ProcessingImage turns the name at that position back into the enum with
        /// Enum.Parse.
        /// </summary>
        private string[] colorInterpolationNameList;

        #endregion

        #region some methods

        /// <summary>
        /// 0から1の値を持つ0から１を往復するx値からy値を取得する
        /// </summary>
        private double getKyumenLoopY(double x)
        {
            double y = 0;

            // The range 0..1 is split into four quarters, each one a quarter-circle arc 0.25 wide
            // and 0.5 tall. Traced through the branches: x = 0 gives 1, x = 0.25 gives 0.5, x =
            // 0.5 gives 0, x = 0.75 gives 0.5 and x = 1 gives 1. The curve is flat at the ends and
            // the middle and steepest at 0.25 and 0.75. The caller reads y as the weight of the
            // start colour.
            if (x <= 0.25)
                y = Math.Sqrt(1.0 - Math.Pow(x * 4.0, 2.0)) / 2.0 + 0.5;
            else if (x <= 0.5)
                y = -Math.Sqrt(1.0 - Math.Pow((x - 0.25) * 4.0 - 1.0, 2.0)) / 2.0 + 0.5;
            else if (x <= 0.75)
                y = -Math.Sqrt(1.0 - Math.Pow((x - 0.5) * 4.0, 2.0)) / 2.0 + 0.5;
            else
                y = Math.Sqrt(1.0 - Math.Pow((x - 0.75) * 4.0 - 1.0, 2.0)) / 2.0 + 0.5;

            return y;
        }

        #endregion

        #region ProcessingImage
        public string Category
        {
            get
            {
                return "描画";
            }
        }

        //プラグイン名
        public string PluginName
        {
            get
            {
                return "線形グラデーション(WPF)";
            }
        }

        //コールバック
        public void Initialize(IHost host, MediaInfo info)
        {
            // The size feeds the default points and width, and the three name arrays below are
            // what the selectable properties index into and what ProcessingImage parses back. Both
            // GetDefaultProperty and ProcessingImage therefore need this to have run.
            mediaSize = info.Size;

            // Enum.GetNames orders names by underlying value. An enum member cast to int is
            // therefore its index here only when the values run 0, 1, 2 … without gaps, and
            // GetDefaultProperty and the PtoP branch depend on that.
            gh_gradationTypeNameList = Enum.GetNames(typeof(GH_GradationType));
            gh_gradientSpreadNameList = Enum.GetNames(typeof(GH_LinearGradationSpreadMethod));
            colorInterpolationNameList = Enum.GetNames(typeof(WpfColorInterpolationMode));
        }

        //対応するMediaTypeを返します。
        public MediaType CorrespondingType => MediaType.Image;

        //設定の項目数を変えたい時はこのあたりをゴリゴリする。
        //その時は下のProcessingImageで定義している各プロパティの取得方法も変更する必要がある。
        public nicoAE.Plugin.Interface.IPropertyEditControl[] GetControls()
        {
            // Array order and names here match GetDefaultProperty entry for entry. ProcessingImage
            // reads values by these exact names, so renaming a setting means changing the control,
            // the default property and the lookup string together.
            IPropertyEditControl[] cons = new IPropertyEditControl[14];
            cons[0] = new nicoAE.Plugin.Controls.BooleanEditControl("有効");
            cons[1] = new nicoAE.Plugin.Controls.RadianFEditControl("位相");
            cons[2] = new nicoAE.Plugin.Controls.SingleEditControl("全体不透明度");
            cons[3] = new nicoAE.Plugin.Controls.SizeFOrPointFEditControl("開始点", nicoAE.Plugin.Controls.SoPEditType.Point);
            cons[4] = new nicoAE.Plugin.Controls.ColorEditControl("開始色");
            cons[5] = new nicoAE.Plugin.Controls.SingleEditControl("開始不透明度");
            cons[6] = new nicoAE.Plugin.Controls.SizeFOrPointFEditControl("終了点", nicoAE.Plugin.Controls.SoPEditType.Point);
            cons[7] = new nicoAE.Plugin.Controls.ColorEditControl("終了色");
            cons[8] = new nicoAE.Plugin.Controls.SingleEditControl("終了不透明度");
            cons[9] = new nicoAE.Plugin.Controls.SelectableEditControl("タイプ");
            cons[10] = new nicoAE.Plugin.Controls.SelectableEditControl("拡散方法");
            cons[11] = new nicoAE.Plugin.Controls.SingleEditControl("PtoP時の幅");
            cons[12] = new nicoAE.Plugin.Controls.Int32EditControl("分割数");
            cons[13] = new nicoAE.Plugin.Controls.SelectableEditControl("色補間モード");
            return cons;
        }

        //設定の項目数を変えたい時はこのあたりをゴリゴリする。
        //その時は下のProcessingImageで定義している各プロパティの取得方法も変更する必要がある。
        public IEffectProperty[] GetDefaultProperty()
        {
            // The Int32Property range keeps 分割数 between 2 and 100. Several types divide by it, and
            // some divide by 分割数 - 1, which the minimum of 2 keeps from being zero.
            IEffectProperty[] cons = new IEffectProperty[14];
            // The effect starts disabled, and ProcessingImage returns the frame untouched until 有効
            // is turned on.
            cons[0] = new nicoAE.Plugin.Property.BooleanProperty("有効", false);
            cons[1] = new nicoAE.Plugin.Property.RadianFProperty("位相", 0, 0f);
            cons[2] = new nicoAE.Plugin.Property.SingleProperty("全体不透明度", 100, 100, 0.0f);
            // Size.Height is an int, so Height / 2 truncates: a 1081-pixel-high frame puts the
            // start point at y = 540. Together with the end point at (Width, Height / 2), the
            // default gradient runs left to right across the middle of the frame.
            cons[3] = new nicoAE.Plugin.Property.PointFProperty("開始点", new PointF(0, mediaSize.Height / 2), float.MaxValue, float.MinValue, float.MaxValue, float.MinValue);
            cons[4] = new nicoAE.Plugin.Property.ColorProperty("開始色", Color.White);
            cons[5] = new nicoAE.Plugin.Property.SingleProperty("開始不透明度", 100, 100, 0.0f);
            cons[6] = new nicoAE.Plugin.Property.PointFProperty("終了点", new PointF(mediaSize.Width, mediaSize.Height / 2), float.MaxValue, float.MinValue, float.MaxValue, float.MinValue);
            cons[7] = new nicoAE.Plugin.Property.ColorProperty("終了色", Color.Black);
            cons[8] = new nicoAE.Plugin.Property.SingleProperty("終了不透明度", 100, 100, 0.0f);
            // Each selectable default stores an enum value cast to int as its list index, so that
            // value has to equal the member's position in the name array built in Initialize.
            cons[9] = new nicoAE.Plugin.Property.SelectableProperty("タイプ", gh_gradationTypeNameList, (int)GH_GradationType.線形);
            cons[10] = new nicoAE.Plugin.Property.SelectableProperty("拡散方法", gh_gradientSpreadNameList, (int)GH_LinearGradationSpreadMethod.PtoP);
            // The default width is twice the frame diagonal. For 1920×1080 that is √(1920² +
            // 1080²) ≈ 2202.9, doubled to ≈ 4405.8. The PtoP mode strokes the start-to-end line
            // with this width, so with the default points the stroke is far taller than the frame.
            cons[11] = new nicoAE.Plugin.Property.SingleProperty("PtoP時の幅", (float)(Math.Sqrt(Math.Pow(mediaSize.Width, 2) + Math.Pow(mediaSize.Height, 2)) * 2), float.MaxValue, float.MinValue);
            cons[12] = new nicoAE.Plugin.Property.Int32Property("分割数", 10, 100, 2);
            cons[13] = new nicoAE.Plugin.Property.SelectableProperty("色補間モード", colorInterpolationNameList, (int)WpfColorInterpolationMode.SRgbLinearInterpolation);
            return cons;
        }

        //プリセット値を返します。
        public nicoAE.Plugin.Utils.KeyFrame[] GetPresetProperty(int index, string propertyName)
        {
            throw new NotImplementedException("//GetPresetProperty");
        }
        //プリセットが存在するかどうかを返します。
        public bool PresetProperty
        {
            get { return false; }
        }

        public byte[] ProcessingAudio(byte[] audio, IEffectProperty[] property)
        {
            throw new NotImplementedException("//ProcessingAudio");
        }
        public Bitmap ProcessingImage(Bitmap image, IEffectProperty[] property)
        {
            //逆マッピング
            Dictionary<string, int> dic = new Dictionary<string, int>();
            // Builds a name-to-position map so each value is found by PropertyName whatever order
            // the array arrives in. A repeated name keeps its last position. A name missing from
            // the array makes the lookups below throw KeyNotFoundException.
            for (int i = 0; i < property.Length; i++)
            {
                dic[property[i].PropertyName] = i;
            }

            //プロパティ値の設定
            bool gh_enable = ((nicoAE.Plugin.Property.BooleanProperty)property[dic["有効"]]).TypeSafeValue;
            // The angle is used as degrees further down. A negative value is moved up by 360, and
            // the result is divided by 360 to become a stop offset: −90 becomes 270, which gives
            // offset 0.75.
            float gh_phaseAngle = ((nicoAE.Plugin.Property.RadianFProperty)property[dic["位相"]]).Angle;
            // Opacities are treated as percentages. The overall value is divided by 100 for
            // Brush.Opacity, and the per-colour values are multiplied by 2.55 to become alpha
            // bytes.
            float gh_opacity = ((nicoAE.Plugin.Property.SingleProperty)property[dic["全体不透明度"]]).TypeSafeValue;
            float gh_startPointX = ((nicoAE.Plugin.Property.PointFProperty)property[dic["開始点"]]).X;
            float gh_startPointY = ((nicoAE.Plugin.Property.PointFProperty)property[dic["開始点"]]).Y;
            // Only R, G and B of the two colours are read below; alpha always comes from the
            // matching opacity percentage.
            Color gh_startColor = ((nicoAE.Plugin.Property.ColorProperty)property[dic["開始色"]]).TypeSafeValue;
            float gh_startOpacity = ((nicoAE.Plugin.Property.SingleProperty)property[dic["開始不透明度"]]).TypeSafeValue;
            float gh_endPointX = ((nicoAE.Plugin.Property.PointFProperty)property[dic["終了点"]]).X;
            float gh_endPointY = ((nicoAE.Plugin.Property.PointFProperty)property[dic["終了点"]]).Y;
            Color gh_endColor = ((nicoAE.Plugin.Property.ColorProperty)property[dic["終了色"]]).TypeSafeValue;
            float gh_endOpacity = ((nicoAE.Plugin.Property.SingleProperty)property[dic["終了不透明度"]]).TypeSafeValue;
            //列挙型の値はint型で設定されている場合がある。
            //SelectablePropertyのTypeSafeValueはint型として値を返します。
            int gh_gradationTypeInt = ((nicoAE.Plugin.Property.SelectableProperty)property[dic["タイプ"]]).TypeSafeValue;
            // The type and spread selections are positions in the name arrays from Initialize, and
            // they are compared against the enums cast to int.
            int gh_gradientSpreadInt = ((nicoAE.Plugin.Property.SelectableProperty)property[dic["拡散方法"]]).TypeSafeValue;
            float gh_width = ((nicoAE.Plugin.Property.SingleProperty)property[dic["PtoP時の幅"]]).TypeSafeValue;
            // Sets how many samples the curved types take and how many bands the stepped types
            // draw.
            int gh_bunkatusu = ((nicoAE.Plugin.Property.Int32Property)property[dic["分割数"]]).TypeSafeValue;
            int gh_colorInterpolationMode = ((nicoAE.Plugin.Property.SelectableProperty)property[dic["色補間モード"]]).TypeSafeValue;

            //Imageを編集して返す
            Graphics graphics = Graphics.FromImage(image);

            //有効になっている場合
            if (gh_enable && gh_opacity != 0)
            {
                //透明度を0にした場合や、全体透明度が0以外でグラデーションの始点の色、終点の色が透明度0の場合描画する必要はない。
                if (gh_startOpacity != 0 || gh_endOpacity != 0)
                {
                    //下地のグラデーションの作成
                    WpfLinearGradientBrush linearGradientBrush = new WpfLinearGradientBrush();

                    //全体透明度を設定
                    linearGradientBrush.Opacity = gh_opacity / 100;
                    //色補間モードを設定
                    linearGradientBrush.ColorInterpolationMode = (WpfColorInterpolationMode)Enum.Parse(typeof(WpfColorInterpolationMode), colorInterpolationNameList[gh_colorInterpolationMode]);
                    // Absolute mapping makes StartPoint and EndPoint pixel coordinates in the
                    // drawing rather than fractions of the filled area. Offset 0 sits at the start
                    // point, offset 1 at the end point, and the spread method decides what lies
                    // beyond them.
                    linearGradientBrush.MappingMode = BrushMappingMode.Absolute;
                    linearGradientBrush.StartPoint = new WpfPoint(gh_startPointX, gh_startPointY);
                    linearGradientBrush.EndPoint = new WpfPoint(gh_endPointX, gh_endPointY);

                    //計算用変数
                    double RD = gh_startColor.R - gh_endColor.R;
                    // RD, GD and BD, together with opacityD, hold start minus end. So end + k ×
                    // difference moves from the end colour at k = 0 to the start colour at k = 1.
                    // The 増加球面波, 段階色 and 段階色ループ branches overwrite them with end minus start and
                    // add the difference to the start colour instead.
                    double GD = gh_startColor.G - gh_endColor.G;
                    double BD = gh_startColor.B - gh_endColor.B;
                    // Opacities are 0..100, so 2.55 puts the difference in alpha-byte units: start
                    // 100 and end 20 give (100 − 20) × 2.55 = 204.
                    double opacityD = (gh_startOpacity - gh_endOpacity) * 2.55;
                    // Angle step for the cosine types. With 分割数 10 each sample advances π/10 ≈
                    // 0.314 rad, so Sin波 covers half a cosine period, and Sin波ループ, which doubles
                    // the step, covers a full one.
                    double divideRadian = Math.PI / gh_bunkatusu;

                    //線形グラデーションの場合***************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    if (gh_gradationTypeInt == (int)GH_GradationType.線形)
                    {
                        WpfColor setColor = WpfColors.Black;
                        double defaultX = 0.0;
                        //角度ゼロの場合は計算する必要が無いのでしない。
                        if (gh_phaseAngle == 0f)
                        {
                            // Zero phase needs only the two endpoint stops. Alpha is the
                            // percentage times 2.55, rounded: 100 gives 255, and 50 gives 127.5,
                            // which Math.Round's default to-even rounding turns into 128.
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B), 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), 1));
                        }
                        else
                        {
                            // Normalises the phase into 0..360 degrees; −90 becomes 270, which
                            // places the wrap point at offset 0.75.
                            defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            // setColor is the colour the plain start-to-end ramp has at fraction
                            // (360 − d) / 360, which is the point that lands on offset 1 once the
                            // ramp is shifted by d/360. For d = 90, the start colour sits at 0.25,
                            // the ramp climbs to 75% of the way toward the end colour at offset 1,
                            // and the span from 0 to 0.25 carries it the rest of the way.
                            setColor = WpfColor.FromArgb(
                                (byte)Math.Round((gh_startOpacity + ((gh_endOpacity - gh_startOpacity) / 360.0) * (360 - defaultX)) * 2.55),
                                (byte)Math.Round(gh_startColor.R + ((gh_endColor.R - gh_startColor.R) / 360.0) * (360 - defaultX)),
                                (byte)Math.Round(gh_startColor.G + ((gh_endColor.G - gh_startColor.G) / 360.0) * (360 - defaultX)),
                                (byte)Math.Round(gh_startColor.B + ((gh_endColor.B - gh_startColor.B) / 360.0) * (360 - defaultX))
                                );
                            // The same colour at both 1 and 0 keeps the ramp continuous across the
                            // wrap. The end and start stops that share offset d/360 form the hard
                            // edge where the ramp restarts.
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), defaultX / 360));
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B), defaultX / 360));
                        }
                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    //余弦定理から滑らかに繋がる
                    else if (gh_gradationTypeInt == (int)GH_GradationType.Sin波)
                    {
                        WpfColor setColor = WpfColors.Black;
                        double defaultX = 0.0;
                        if (gh_phaseAngle == 0)
                        {
                            // Samples run from i = 0 to 分割数 inclusive, so offsets 0 and 1 are both
                            // present; 分割数 10 gives 11 stops spaced 0.1 apart.
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                double current = (1.0 / gh_bunkatusu) * i;
                                // res = cos(πi/n) + 1 falls from 2 to 0, and res / 2 is the weight
                                // of the start colour. i = 0 gives the start colour and i = n the
                                // end colour. For n = 10, i = 5 gives cos(π/2) + 1 = 1, which is
                                // the midpoint colour.
                                double res = Math.Cos(divideRadian * i) + 1;
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(res * opacityD / 2 + (gh_endOpacity * 2.55)),
                                    (byte)Math.Round(res * RD / 2 + gh_endColor.R),
                                    (byte)Math.Round(res * GD / 2 + gh_endColor.G),
                                    (byte)Math.Round(res * BD / 2 + gh_endColor.B)
                                );
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                        }
                        else
                        {
                            double current = 0.0;
                            defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            current = defaultX / 360;
                            // The end colour at d/360 stands in for sample i = n, whose shifted
                            // offset 1 + d/360 would wrap to the same place. That is why the loop
                            // below stops at i < n.
                            setColor = WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B);
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            for (int i = 0; i < gh_bunkatusu; i++)
                            {
                                double currentCalc = (1.0 / gh_bunkatusu) * i;
                                double res = Math.Cos(divideRadian * i) + 1;
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(res * opacityD / 2 + (gh_endOpacity * 2.55)),
                                    (byte)Math.Round(res * RD / 2 + gh_endColor.R),
                                    (byte)Math.Round(res * GD / 2 + gh_endColor.G),
                                    (byte)Math.Round(res * BD / 2 + gh_endColor.B)
                                );
                                // Subtracting 1 once brings shifted offsets back into 0..1 as long
                                // as d is at most 360. An offset of exactly 1 is left as it is.
                                currentCalc += defaultX / 360;
                                if (currentCalc > 1.0)
                                    currentCalc--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, currentCalc));
                            }

                            // res2 is the curve evaluated at the unshifted position 1 − d/360, the
                            // one that lands on offset 1 after the shift. Its colour goes on both
                            // 0 and 1 so the wave joins across the wrap. For d = 90, cos(0.75π) +
                            // 1 ≈ 0.293, so the colour there is about 15% start colour.
                            double res2 = Math.Cos(Math.PI * (360 - defaultX) / 360) + 1;
                            setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(res2 * opacityD / 2 + (gh_endOpacity * 2.55)),
                                    (byte)Math.Round(res2 * RD / 2 + gh_endColor.R),
                                    (byte)Math.Round(res2 * GD / 2 + gh_endColor.G),
                                    (byte)Math.Round(res2 * BD / 2 + gh_endColor.B)
                                );
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                        }
                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    //直角三角形から滑らかに繋がる
                    //色反転
                    else if (gh_gradationTypeInt == (int)GH_GradationType.増加球面波)
                    {
                        WpfColor setColor = WpfColors.Black;
                        double defaultX = 0.0;
                        // This type rises away from the start colour, so the differences are
                        // flipped to end minus start and added to the start colour.
                        RD = gh_endColor.R - gh_startColor.R;
                        GD = gh_endColor.G - gh_startColor.G;
                        BD = gh_endColor.B - gh_startColor.B;
                        opacityD = (gh_endOpacity - gh_startOpacity) * 2.55;
                        if (gh_phaseAngle == 0)
                        {
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                // res = √(1 − (t − 1)²) is a quarter circle that rises from 0 at t
                                // = 0 to 1 at t = 1, steeply at first. At t = 0.5 it is already
                                // √0.75 ≈ 0.866, so the colour is about 87% of the way to the end
                                // colour at mid-ramp.
                                double currentCalc = (1.0 / gh_bunkatusu) * i;
                                //直角三角形が元となり座標を計算する
                                double res = Math.Sqrt(1 - Math.Pow(currentCalc - 1, 2));
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_startOpacity * 2.55 + res * opacityD),
                                    (byte)Math.Round(gh_startColor.R + res * RD),
                                    (byte)Math.Round(gh_startColor.G + res * GD),
                                    (byte)Math.Round(gh_startColor.B + res * BD)
                                );
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, currentCalc));
                            }
                        }
                        else
                        {
                            defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            double current = defaultX / 360;
                            // As in Sin波, the end colour at d/360 replaces the unshifted t = 1
                            // sample, which the loop below skips by stopping at i < n.
                            setColor = WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B);
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            for (int i = 0; i < gh_bunkatusu; i++)
                            {
                                double currentCalc = (1.0 / gh_bunkatusu) * i;
                                //直角三角形が元となり座標を計算する
                                double res = Math.Sqrt(1 - Math.Pow(currentCalc - 1, 2));
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_startOpacity * 2.55 + res * opacityD),
                                    (byte)Math.Round(gh_startColor.R + res * RD),
                                    (byte)Math.Round(gh_startColor.G + res * GD),
                                    (byte)Math.Round(gh_startColor.B + res * BD)
                                );
                                currentCalc += defaultX / 360;
                                if (currentCalc > 1.0)
                                    currentCalc--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, currentCalc));
                            }

                            // current is reused as the unshifted position that falls on offset 1.
                            // For d = 90 that position is 0.75, so res2 = √(1 − 0.0625) ≈ 0.968.
                            current = 1 - defaultX / 360;
                            double res2 = Math.Sqrt(1 - Math.Pow(current - 1, 2));
                            setColor = WpfColor.FromArgb(
                                (byte)Math.Round(gh_startOpacity * 2.55 + res2 * opacityD),
                                (byte)Math.Round(gh_startColor.R + res2 * RD),
                                (byte)Math.Round(gh_startColor.G + res2 * GD),
                                (byte)Math.Round(gh_startColor.B + res2 * BD)
                            );
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                        }
                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    //直角三角形から滑らかに繋がる
                    else if (gh_gradationTypeInt == (int)GH_GradationType.減少球面波)
                    {
                        if (gh_phaseAngle == 0)
                        {
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                // This type keeps the start-minus-end differences, and res = √(1 −
                                // t²) falls from 1 to 0. t = 0 gives the start colour and t = 1
                                // the end colour. At t = 0.5, res ≈ 0.866, so the colour stays
                                // near the start colour and drops off sharply toward the end.
                                double currentCalc = (1.0 / gh_bunkatusu) * i;
                                //直角三角形が元となり座標を計算する
                                double res = Math.Sqrt(1 - Math.Pow(currentCalc, 2));
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_endOpacity * 2.55 + res * opacityD),
                                    (byte)Math.Round(gh_endColor.R + res * RD),
                                    (byte)Math.Round(gh_endColor.G + res * GD),
                                    (byte)Math.Round(gh_endColor.B + res * BD)
                                );
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, currentCalc));
                            }
                        }
                        else
                        {
                            WpfColor setColor = WpfColors.Black;
                            double defaultX = 0.0;
                            defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            double current = defaultX / 360;
                            // The end colour at d/360 takes the place of the t = 1 sample that the
                            // loop leaves out.
                            setColor = WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B);
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            for (int i = 0; i < gh_bunkatusu; i++)
                            {
                                double currentCalc = (1.0 / gh_bunkatusu) * i;
                                double res = Math.Sqrt(1 - Math.Pow(currentCalc, 2));
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_endOpacity * 2.55 + res * opacityD),
                                    (byte)Math.Round(gh_endColor.R + res * RD),
                                    (byte)Math.Round(gh_endColor.G + res * GD),
                                    (byte)Math.Round(gh_endColor.B + res * BD)
                                );
                                currentCalc += defaultX / 360;
                                if (currentCalc > 1)
                                    currentCalc--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, currentCalc));
                            }

                            // For d = 90, position 0.75 gives √(1 − 0.5625) ≈ 0.661 for the stops
                            // at 0 and 1.
                            current = 1 - defaultX / 360;
                            double res2 = Math.Sqrt(1 - Math.Pow(current, 2));
                            setColor = WpfColor.FromArgb(
                                (byte)Math.Round(gh_endOpacity * 2.55 + res2 * opacityD),
                                (byte)Math.Round(gh_endColor.R + res2 * RD),
                                (byte)Math.Round(gh_endColor.G + res2 * GD),
                                (byte)Math.Round(gh_endColor.B + res2 * BD)
                            );
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                        }
                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度全分割に対して始点と終点の色を設定しDefaultでSRgbLinearInterpolationで補完するグラデーション
                    else if (gh_gradationTypeInt == (int)GH_GradationType.段階色)
                    {
                        // Bands step from the start colour toward the end colour, so the
                        // differences are end minus start.
                        RD = gh_endColor.R - gh_startColor.R;
                        GD = gh_endColor.G - gh_startColor.G;
                        BD = gh_endColor.B - gh_startColor.B;
                        opacityD = (gh_endOpacity - gh_startOpacity) * 2.55;
                        if (gh_phaseAngle == 0)
                        {
                            // Each band i gets two stops of one colour, at i/n and (i+1)/n, so the
                            // colour changes abruptly between bands. The colour steps by 1/(n − 1)
                            // of the difference, so band 0 is the start colour and band n − 1 is
                            // the end colour. With n = 3 and red going from 0 to 255, the bands
                            // get 0, 127.5 (rounded to 128) and 255.
                            for (int i = 0; i < gh_bunkatusu; i++)
                            {
                                //始点と終点を設定
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_startOpacity * 2.55 + opacityD / (gh_bunkatusu - 1) * i),
                                    (byte)Math.Round(gh_startColor.R + RD / (gh_bunkatusu - 1) * i),
                                    (byte)Math.Round(gh_startColor.G + GD / (gh_bunkatusu - 1) * i),
                                    (byte)Math.Round(gh_startColor.B + BD / (gh_bunkatusu - 1) * i)
                                );
                                double current = (1.0 / gh_bunkatusu) * i;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                                current = (1.0 / gh_bunkatusu) * (i + 1);
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                        }
                        else
                        {
                            double defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            // This end-colour stop closes the last band. Band n − 1's far edge, 1
                            // + d/360, would wrap to this same offset, which is why that stop is
                            // skipped at i = n − 1 below.
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), defaultX / 360));
                            for (var i = 0; i < gh_bunkatusu; i++)
                            {
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_startOpacity * 2.55 + opacityD / (gh_bunkatusu - 1) * i),
                                    (byte)Math.Round(gh_startColor.R + RD / (gh_bunkatusu - 1) * i),
                                    (byte)Math.Round(gh_startColor.G + GD / (gh_bunkatusu - 1) * i),
                                    (byte)Math.Round(gh_startColor.B + BD / (gh_bunkatusu - 1) * i)
                                );
                                double current1 = (1.0 / gh_bunkatusu) * i + defaultX / 360;
                                double current2 = (1.0 / gh_bunkatusu) * (i + 1) + defaultX / 360;
                                // A band whose shifted span crosses offset 1 is split: its colour
                                // goes at 1, and also at 0 unless the band ends exactly at 1, so
                                // that it continues from the low end. For n = 4 and d = 100, band
                                // 2 spans 0.778 to 1.028, so it gets stops at 1, 0, 0.778 and
                                // 0.028.
                                if (current1 < 1 && current2 >= 1)
                                {
                                    linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                                    if (current2 != 1)
                                        linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                                }
                                if (current1 > 1)
                                    current1--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current1));
                                if (current2 > 1)
                                    current2--;
                                if (i != gh_bunkatusu - 1)
                                    linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current2));
                            }
                        }
                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    else if (gh_gradationTypeInt == (int)GH_GradationType.線形ループ)
                    {
                        if (gh_phaseAngle == 0)
                        {
                            // With zero phase the ramp runs start → end → start, with the end
                            // colour at the midpoint, so both ends carry the start colour.
                            var setColor = WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B);
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), 1 / 2.0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                        }
                        else if (gh_phaseAngle == 180)
                        {
                            // A 180 phase swaps the roles, putting the end colour at both ends and
                            // the start colour at 0.5. This check uses the raw angle, so −180 goes
                            // to the general branch instead, where d becomes 180 and yields the
                            // same colours.
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B), 1 / 2.0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), 1));
                        }
                        else
                        {
                            //角度の正規化
                            //0から360度への正規化
                            double defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            // The start colour sits at d/360 and the end colour half the range
                            // away, at d/360 + 0.5 or d/360 − 0.5, whichever stays inside 0..1.
                            linearGradientBrush.GradientStops.Add(
                                new GradientStop(
                                    WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B),
                                    defaultX / 360
                                )
                            ); //始点の色
                            if (defaultX < 180)
                            {
                                linearGradientBrush.GradientStops.Add(
                                    new GradientStop(
                                        WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B),
                                        defaultX / 360 + 0.5
                                    )
                                );//終点の色　サブ
                            }
                            else
                            {
                                linearGradientBrush.GradientStops.Add(
                                    new GradientStop(
                                        WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B),
                                        defaultX / 360 - 0.5
                                    )
                                ); //終点の色　サブ
                            }

                            WpfColor setColor;
                            if (defaultX < 180)
                            {
                                // setColor is the colour at offset 1 and 0, found from how far
                                // offset 1 lies along the half-range ramp that crosses it. For d =
                                // 90 the start is at 0.25 and the end at 0.75, so offset 1 is
                                // halfway from end back to start: (360 − 270)/180 = 0.5 gives the
                                // midpoint colour.
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round((gh_endOpacity + ((gh_startOpacity - gh_endOpacity) / 180.0) * (360 - (defaultX + 180))) * 2.55),
                                    (byte)Math.Round(gh_endColor.R + ((gh_startColor.R - gh_endColor.R) / 180.0) * (360 - (defaultX + 180))),
                                    (byte)Math.Round(gh_endColor.G + ((gh_startColor.G - gh_endColor.G) / 180.0) * (360 - (defaultX + 180))),
                                    (byte)Math.Round(gh_endColor.B + ((gh_startColor.B - gh_endColor.B) / 180.0) * (360 - (defaultX + 180)))
                                );
                            }
                            else
                            {
                                // For d = 270 the start is at 0.75 and the end at 0.25, so offset
                                // 1 is halfway toward the end colour: (360 − 270)/180 = 0.5 gives
                                // the midpoint again.
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round((gh_startOpacity + ((gh_endOpacity - gh_startOpacity) / 180.0) * (360 - defaultX)) * 2.55),
                                    (byte)Math.Round(gh_startColor.R + ((gh_endColor.R - gh_startColor.R) / 180.0) * (360 - defaultX)),
                                    (byte)Math.Round(gh_startColor.G + ((gh_endColor.G - gh_startColor.G) / 180.0) * (360 - defaultX)),
                                    (byte)Math.Round(gh_startColor.B + ((gh_endColor.B - gh_startColor.B) / 180.0) * (360 - defaultX))
                                );
                            }
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                        }
                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    //分割　余弦定理から滑らかに繋がる
                    else if (gh_gradationTypeInt == (int)GH_GradationType.Sin波ループ)
                    {
                        double defaultX = 0.0;
                        if (gh_phaseAngle == 0)
                        {
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                double current = (1.0 / gh_bunkatusu) * i;
                                // Doubling the angle step makes cos(2πi/n) + 1 run a full period.
                                // i = 0 and i = n give the start colour and i = n/2 gives the end
                                // colour, so the ramp goes start → end → start.
                                double res = Math.Cos(divideRadian * 2 * i) + 1;
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(res * opacityD / 2 + (gh_endOpacity * 2.55)),
                                    (byte)Math.Round(res * RD / 2 + gh_endColor.R),
                                    (byte)Math.Round(res * GD / 2 + gh_endColor.G),
                                    (byte)Math.Round(res * BD / 2 + gh_endColor.B)
                                );
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                        }
                        else
                        {
                            //角度の正規化
                            defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            // All n + 1 samples are shifted here, including i = n, whose offset 1
                            // + d/360 wraps onto the shifted offset of i = 0, which carries the
                            // same start colour.
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                double current = (1.0 / gh_bunkatusu) * i;
                                double res = Math.Cos(divideRadian * 2 * i) + 1;
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(res * opacityD / 2 + (gh_endOpacity * 2.55)),
                                    (byte)Math.Round(res * RD / 2 + gh_endColor.R),
                                    (byte)Math.Round(res * GD / 2 + gh_endColor.G),
                                    (byte)Math.Round(res * BD / 2 + gh_endColor.B)
                                );
                                current += defaultX / 360;
                                if (current > 1)
                                    current--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                            // currentCalc is the unshifted position that lands on offset 1. For d
                            // = 90, cos(1.5π) + 1 = 1, so the stops at 0 and 1 get the midpoint
                            // colour.
                            double currentCalc = 1.0 - defaultX / 360;
                            double res2 = Math.Cos(Math.PI * currentCalc * 2) + 1;
                            WpfColor setColor2 = WpfColor.FromArgb(
                                (byte)Math.Round(res2 * opacityD / 2 + (gh_endOpacity * 2.55)),
                                (byte)Math.Round(res2 * RD / 2 + gh_endColor.R),
                                (byte)Math.Round(res2 * GD / 2 + gh_endColor.G),
                                (byte)Math.Round(res2 * BD / 2 + gh_endColor.B)
                            );
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor2, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor2, 1));
                        }
                        // Adds the exact end colour where the cosine bottoms out, half the range
                        // away from the phase. With an odd 分割数 no sample lands there, because i/n
                        // is never 0.5. The angle is wrapped into 0..360: phase 270 gives 450,
                        // which reduces to 90, offset 0.25.
                        defaultX = gh_phaseAngle + 180;
                        if (defaultX < 0)
                            defaultX += 360;
                        if (defaultX > 360)
                            defaultX -= 360;

                        linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), defaultX / 360));

                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    //分割　単体正弦波(2PI以下)で滑らかに繋がる
                    else if (gh_gradationTypeInt == (int)GH_GradationType.球面波ループ)
                    {
                        double defaultX = 0.0;
                        if (gh_phaseAngle == 0)
                        {
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                double current = (1.0 / gh_bunkatusu) * i;
                                // getKyumenLoopY weights the start colour: 1 at both ends and 0 in
                                // the middle, so the ramp runs start → end → start along
                                // quarter-circle arcs. At t = 0.25 the weight is 0.5, which gives
                                // the midpoint colour.
                                double res = getKyumenLoopY(current);
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_endOpacity * 2.55 + res * opacityD),
                                    (byte)Math.Round(gh_endColor.R + res * RD),
                                    (byte)Math.Round(gh_endColor.G + res * GD),
                                    (byte)Math.Round(gh_endColor.B + res * BD)
                                );
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                        }
                        else
                        {
                            //角度の正規化
                            defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            for (int i = 0; i <= gh_bunkatusu; i++)
                            {
                                double current = (1.0 / gh_bunkatusu) * i;
                                double res = getKyumenLoopY(current);
                                WpfColor setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_endOpacity * 2.55 + res * opacityD),
                                    (byte)Math.Round(gh_endColor.R + res * RD),
                                    (byte)Math.Round(gh_endColor.G + res * GD),
                                    (byte)Math.Round(gh_endColor.B + res * BD)
                                );
                                current += defaultX / 360;
                                if (current > 1)
                                    current--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                            // For d = 90, position 0.75 gives weight 0.5 from getKyumenLoopY, so
                            // offsets 0 and 1 get the midpoint colour.
                            double currentCalc = 1 - defaultX / 360;
                            double res2 = getKyumenLoopY(currentCalc);
                            WpfColor setColor2 = WpfColor.FromArgb(
                                (byte)Math.Round(gh_endOpacity * 2.55 + res2 * opacityD),
                                (byte)Math.Round(gh_endColor.R + res2 * RD),
                                (byte)Math.Round(gh_endColor.G + res2 * GD),
                                (byte)Math.Round(gh_endColor.B + res2 * BD)
                            );
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor2, 0));
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor2, 1));
                        }
                        // As with the Sin波ループ type, this adds an end-colour stop half a turn
                        // from the phase.
                        defaultX = gh_phaseAngle + 180;
                        // getKyumenLoopY(0.5) is 0, so this offset is the point of pure end
                        // colour. With an odd 分割数 none of the samples falls on it.
                        if (defaultX < 0)
                            defaultX += 360;
                        if (defaultX > 360)
                            defaultX -= 360;

                        linearGradientBrush.GradientStops.Add(new GradientStop(WpfColor.FromArgb((byte)Math.Round(gh_endOpacity * 2.55), gh_endColor.R, gh_endColor.G, gh_endColor.B), defaultX / 360));

                    }
                    //線形gの逆  ********************************************************************************
                    //グラデーションの方向が自由なのが特徴。
                    //ユーザー指定の角度にアーチ状の滑らかに始点と終点に繋がるグラデーション
                    //分割　正・逆弦曲線の起点と終点を0でつないだグラデーション
                    //2Pi以内の波
                    else if (gh_gradationTypeInt == (int)GH_GradationType.段階色ループ)
                    {
                        // fixedGhBunkatusu = 2n − 2 band positions cover one loop. Position 0
                        // holds the start colour, positions 1..n − 1 step up to the end colour,
                        // and positions n..2n − 3 step back down. n = 10 gives 18 bands of width
                        // 1/18, and n = 2 gives 2.
                        int fixedGhBunkatusu = (gh_bunkatusu - 2) * 2 + 2;
                        // The differences start as end minus start for the rising half. They are
                        // flipped to start minus end before the falling half below, so the two
                        // loops must run in this order.
                        RD = gh_endColor.R - gh_startColor.R;
                        GD = gh_endColor.G - gh_startColor.G;
                        BD = gh_endColor.B - gh_startColor.B;
                        opacityD = (gh_endOpacity - gh_startOpacity) * 2.55;
                        if (gh_phaseAngle == 0)
                        {
                            WpfColor setColor = WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B);
                            double current = 0.0;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            // The start-colour band is centred on offset 0, so only its right
                            // half, from 0 to 0.5/fixed, sits at this end of the range. The other
                            // half is added last, from (fixed − 0.5)/fixed to 1.
                            current = (1.0 / fixedGhBunkatusu) * 0.5;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));

                            for (int i = 1; i < gh_bunkatusu; i++)
                            {
                                // Band i is centred on i/fixed with a half-width of 0.5/fixed, and
                                // its colour lies i/(n − 1) of the way to the end colour. For n =
                                // 3 (fixed = 4), band 1 is the midpoint colour over 0.125..0.375
                                // and band 2 is the end colour over 0.375..0.625.
                                double creationAlpha = (double)i / (gh_bunkatusu - 1);
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_startOpacity * 2.55 + opacityD * creationAlpha), 
                                    (byte)Math.Round(gh_startColor.R + RD * creationAlpha), 
                                    (byte)Math.Round(gh_startColor.G + GD * creationAlpha), 
                                    (byte)Math.Round(gh_startColor.B + BD * creationAlpha)
                                );
                                current = (1.0 / fixedGhBunkatusu) * (i - 0.5);
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                                current = (1.0 / fixedGhBunkatusu) * (i + 0.5);
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                            RD = gh_startColor.R - gh_endColor.R;
                            GD = gh_startColor.G - gh_endColor.G;
                            BD = gh_startColor.B - gh_endColor.B;
                            opacityD = (gh_startOpacity - gh_endOpacity) * 2.55;
                            
                            for (int i = gh_bunkatusu; i < fixedGhBunkatusu; i++)
                            {
                                // The falling half starts one step back from the end colour. Band
                                // n is 1/(n − 1) of the way back toward the start colour and band
                                // 2n − 3 is (n − 2)/(n − 1) of the way, which leaves the full
                                // start colour to the band split across 0 and 1. For n = 3, band 3
                                // is the midpoint colour over 0.625..0.875; for n = 2 this loop
                                // does not run.
                                double creationAlpha = (double)(i - gh_bunkatusu + 1) / (gh_bunkatusu - 1);
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_endOpacity * 2.55 + opacityD * creationAlpha), 
                                    (byte)Math.Round(gh_endColor.R + RD * creationAlpha), 
                                    (byte)Math.Round(gh_endColor.G + GD * creationAlpha), 
                                    (byte)Math.Round(gh_endColor.B + BD * creationAlpha)
                                );
                                current = (1.0 / fixedGhBunkatusu) * (i - 0.5);
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                                current = (1.0 / fixedGhBunkatusu) * (i + 0.5);
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            }
                            // Closes the range with the second half of the start band; for n = 3
                            // this half runs from 0.875 to 1.
                            setColor = WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B);
                            current = (1.0 / fixedGhBunkatusu) * (fixedGhBunkatusu - 0.5);
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            current = 1.0;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                        }
                        else
                        {
                            //角度の正規化
                            double defaultX = gh_phaseAngle;
                            if (defaultX < 0)
                                defaultX += 360;
                            double current = 0.0;
                            WpfColor setColor = WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B);
                            current = defaultX / 360.0;
                            // Every band edge from here on is the unshifted edge plus d/360. As in
                            // the 段階色 type, a band straddling offset 1 is split with a stop at 1
                            // and, unless it ends exactly there, a stop at 0.
                            double current2 = 1.0 / fixedGhBunkatusu * 0.5 + defaultX / 360.0;
                            if (current < 1.0 && current2 >= 1.0)
                            {
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                                if (current2 != 1)
                                    linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            }
                            if (current > 1)
                                current--;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            if (current2 > 1)
                                current2--;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current2));

                            // These are the same colours as the zero-phase rising half; only the
                            // offsets are shifted and wrapped.
                            for (int i = 1; i < gh_bunkatusu; i++)
                            {
                                double creationAlpha = (double)i / (gh_bunkatusu - 1);
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_startOpacity * 2.55 + opacityD * creationAlpha),
                                    (byte)Math.Round(gh_startColor.R + RD * creationAlpha),
                                    (byte)Math.Round(gh_startColor.G + GD * creationAlpha),
                                    (byte)Math.Round(gh_startColor.B + BD * creationAlpha)
                                );
                                current = 1.0 / fixedGhBunkatusu * (i - 0.5) + defaultX / 360.0;
                                current2 = 1.0 / fixedGhBunkatusu * (i + 0.5) + defaultX / 360.0;
                                if (current < 1.0 && current2 >= 1.0)
                                {
                                    linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                                    if (current2 != 1)
                                        linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                                }
                                if (current > 1)
                                    current--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                                if (current2 > 1)
                                    current2--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current2));
                            }
                            // Flipped to start minus end for the falling half, as in the
                            // zero-phase branch.
                            RD = gh_startColor.R - gh_endColor.R;
                            GD = gh_startColor.G - gh_endColor.G;
                            BD = gh_startColor.B - gh_endColor.B;
                            opacityD = (gh_startOpacity - gh_endOpacity) * 2.55;

                            for (int i = gh_bunkatusu; i < fixedGhBunkatusu; i++)
                            {
                                double creationAlpha = (double)(i - gh_bunkatusu + 1) / (gh_bunkatusu - 1);
                                setColor = WpfColor.FromArgb(
                                    (byte)Math.Round(gh_endOpacity * 2.55 + opacityD * creationAlpha),
                                    (byte)Math.Round(gh_endColor.R + RD * creationAlpha),
                                    (byte)Math.Round(gh_endColor.G + GD * creationAlpha),
                                    (byte)Math.Round(gh_endColor.B + BD * creationAlpha)
                                );
                                current = 1.0 / fixedGhBunkatusu * (i - 0.5) + defaultX / 360;
                                current2 = 1.0 / fixedGhBunkatusu * (i + 0.5) + defaultX / 360;
                                if (current < 1.0 && current2 >= 1.0)
                                {
                                    linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                                    if (current2 != 1)
                                        linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                                }
                                if (current > 1)
                                    current--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                                if (current2 > 1)
                                    current2--;
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current2));
                            }
                            setColor = WpfColor.FromArgb((byte)Math.Round(gh_startOpacity * 2.55), gh_startColor.R, gh_startColor.G, gh_startColor.B);
                            current = 1.0 / fixedGhBunkatusu * (fixedGhBunkatusu - 0.5) + defaultX / 360.0;
                            // The last half of the start band ends at 1 + d/360. For any d above 0
                            // this exceeds 1 and wraps to d/360, where the first start-colour stop
                            // already sits. Because current2 cannot equal 1 there, both the 1 and
                            // 0 stops are added.
                            current2 = 1.0 + defaultX / 360.0;
                            if (current < 1.0 && current2 >= 1.0)
                            {
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 1));
                                linearGradientBrush.GradientStops.Add(new GradientStop(setColor, 0));
                            }
                            if (current > 1)
                                current--;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current));
                            if (current2 > 1)
                                current2--;
                            linearGradientBrush.GradientStops.Add(new GradientStop(setColor, current2));
                        }
                    }

                    // The bitmap is locked as 32bpp premultiplied ARGB, the layout of Pbgra32. The
                    // row size is then width x 4 bytes, which is what the buffer sizes below assume.
                    var bitmapData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    // Wraps the locked frame pixels as a WPF BitmapSource, tagged with the
                    // Graphics DPI, so the original frame can be drawn underneath the gradient.
                    var wpfCachedImage = WpfImaging.BitmapSource.Create(image.Width, image.Height, graphics.DpiX, graphics.DpiY, System.Windows.Media.PixelFormats.Pbgra32, null, bitmapData.Scan0, (image.Width * image.Height * 4), bitmapData.Stride);
                    var drawingVisual = new WpfDrawingVisual();
                    var ctx = drawingVisual.RenderOpen();
                    // The original frame is drawn first, so the gradient is composited over it
                    // instead of replacing it. The rendered result of this visual is what gets
                    // copied back into the bitmap.
                    ctx.DrawImage(wpfCachedImage, new WpfRect(0, 0, image.Width, image.Height));

                    // The stored index is compared against the custom spread enum. Any value other
                    // than PtoP is a fill spread mode, and its name is parsed as a WPF
                    // GradientSpreadMethod, so those names must match WPF's.
                    switch (gh_gradientSpreadInt)
                    {
                        case ((int)GH_LinearGradationSpreadMethod.PtoP):
                            // PtoP uses the WPF spread method named after the custom enum's Pad
                            // entry. It strokes only the line from StartPoint to EndPoint with a
                            // pen of width PtoP時の幅 whose brush is the gradient, so pixels outside
                            // that stroke keep the original frame.
                            linearGradientBrush.SpreadMethod = (GradientSpreadMethod)Enum.Parse(typeof(GradientSpreadMethod), gh_gradientSpreadNameList[(int)GH_LinearGradationSpreadMethod.Pad]);
                            WpfPen pen = new WpfPen(linearGradientBrush, gh_width);
                            ctx.DrawLine(pen, linearGradientBrush.StartPoint, linearGradientBrush.EndPoint);
                            break;
                        default:
                            // The other spread modes fill the whole frame rectangle with the
                            // gradient brush.
                            ctx.DrawRectangle(linearGradientBrush, null, new WpfRect(0, 0, image.Width, image.Height));
                            linearGradientBrush.SpreadMethod = (GradientSpreadMethod)Enum.Parse(typeof(GradientSpreadMethod), gh_gradientSpreadNameList[gh_gradientSpreadInt]);
                            break;
                    }

                    // Closing the context commits the recorded drawing to the visual, and Render
                    // below sees only what was committed.
                    ctx.Close();

                    // Rendering uses the same size as the source at 96 DPI, where one unit is one
                    // pixel, so the pixels map one to one whatever the source's DPI.
                    var render = new WpfImaging.RenderTargetBitmap(image.Width, image.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
                    render.Render(drawingVisual);
                    var ptr = bitmapData.Scan0;
                    int bufferSize = image.Width * image.Height * 4;
                    byte[] bufferBytes = new byte[bufferSize];
                    // CopyPixels fills the buffer with rows of PixelWidth × 4 bytes, top to
                    // bottom. Marshal.Copy then writes the buffer in one block to Scan0, and
                    // UnlockBits commits the locked region back to the bitmap.
                    render.CopyPixels(bufferBytes, render.PixelWidth * 4, 0);
                    System.Runtime.InteropServices.Marshal.Copy(bufferBytes, 0, ptr, bufferSize);
                    image.UnlockBits(bitmapData);
                }
            }
            graphics.Dispose();

            // Returns the same Bitmap instance it was given, changed in place when drawing
            // happened and untouched otherwise.
            return image;
        }
        #endregion
        #region Dispose

        /// <summary>
        /// Nothing here needs releasing; the Graphics object is disposed inside ProcessingImage.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
