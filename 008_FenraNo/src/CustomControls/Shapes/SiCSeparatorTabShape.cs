/*
 * Draws a one-pixel-style separator line, horizontal or vertical, that can carry a rounded tab at
 * ConnectorPoint pointing in ConnectorDirection. With the None fill strategy it builds an open
 * stroked path; with Flat, FlatInvert or RadialGlow it builds a closed, filled figure and uses no
 * stroke. The dependency properties are linked by change callbacks and by OnPropertyChanged, which
 * re-run the coercions of Fill, Margin, StrokeThickness, MaxGlowRadius and ConnectorDirection
 * whenever an input they read changes. ArrangeOverride records the final size, and CreateGeometry
 * reads it to know how far the line runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace FenraNo.CustomControls.Shapes
{
    public class SiCSeparatorTabShape : SiCShape, SiIConnectorTarget
	{
		/// <summary>
		/// Final size from the last ArrangeOverride; CreateGeometry uses its Width and Height as
		/// the far end of the line. It holds Size.Empty until the first arrange.
		/// </summary>
		private Size _currentArrangedSize;

		#region Properties

		/// <summary>
		/// Decides whether the line runs along X (Horizontal) or Y (Vertical); this choice also
		/// limits which ConnectorDirection values survive coercion.
		/// </summary>
		[Category("Evvovik")]
		[Description("Gibt zurück oder setzt die Ausrichtung des Separators. Default ist Vertical.")]
		[Browsable(true)]
		public Orientation CurrentOrientation
		{
			get
			{
					return (Orientation)GetValue(SiCSeparatorTabShape.CurrentOrientationProperty);
			}
			set
			{
					SetValue(SiCSeparatorTabShape.CurrentOrientationProperty, value);
			}
		}

		public static readonly DependencyProperty  CurrentOrientationProperty = DependencyProperty.Register
			("CurrentOrientation",
			 typeof(Orientation),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(Orientation.Vertical, FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.CurrentOrientationPropertyChanged)));

		/// <summary>
		/// Orientation feeds the coercions of ConnectorPoint, ConnectorDirection, Margin and Fill,
		/// so all of them are re-run. Coercion starts from the base value each time, so a direction
		/// dropped to None under one orientation comes back when the orientation matching it is set
		/// again.
		/// </summary>
		private static void CurrentOrientationPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.ConnectorPointProperty);
				s.CoerceValue(SiCSeparatorTabShape.ConnectorDirectionProperty);
				s.CoerceValue(SiCSeparatorTabShape.MarginProperty);
				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}

	    /// <summary>
	    /// Read-only from outside; ConnectorPointPropertyChanged sets it, and it is true only when
	    /// both coordinates of ConnectorPoint are numbers. CreateGeometry and FillCoerceValue draw
	    /// a tab or glow only while it is true.
	    /// </summary>
	    public static readonly DependencyProperty IsConnectorPointValidProperty = DependencyProperty.Register
		    ("IsConnectorPointValid",
		     typeof(bool),
		     typeof(SiCSeparatorTabShape),
		     new FrameworkPropertyMetadata(false,
		                                   FrameworkPropertyMetadataOptions.AffectsMeasure |
		                                   FrameworkPropertyMetadataOptions.AffectsRender));

	    /// <summary>
		/// Signalisiert, dass der eingegebene Connector wirklich sinnvoll ist.
		/// </summary>
		[Category("Evvovik")]
		[Description("Gibt zurück oder setzt die Ausrichtung des Separators. Default ist Vertical.")]
		[Browsable(true)]
		public bool IsConnectorPointValid
		{
			get
			{
				return (bool)( GetValue(SiCSeparatorTabShape.IsConnectorPointValidProperty) );
			}
			private set
			{
				SetValue(SiCSeparatorTabShape.IsConnectorPointValidProperty, value);
			}
		}

		/// <summary>
		/// Extent of the tab along a horizontal line, and its depth (how far it sticks out) on a
		/// vertical one.
		/// </summary>
		[Category("Evvovik")]
		[Description("Gibt zurück oder setzt die Breite des Tabs, der in den Separator gezeichnet werden kann. Der Default ist 5 Pixel.")]
		[Browsable(true)]
		public double TabWidth
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.TabWidthProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.TabWidthProperty, value);
			}
		}

		public static readonly DependencyProperty TabWidthProperty = DependencyProperty.Register
			("TabWidth",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(5.0,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.TabWidthPropertyChanged)));

		/// <summary>
		/// A new tab width changes the glow brush, the margins and, in the Flat modes, the coerced
		/// MaxGlowRadius, so those are re-coerced and the margins of the first and second shape are
		/// recalculated.
		/// </summary>
		private static void TabWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.ConnectorPointProperty);
				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
				s.CoerceValue(SiCSeparatorTabShape.MaxGlowRadiusProperty);
				s.CoerceValue(SiCSeparatorTabShape.MarginProperty);

				s.CalcShapeMargins();
			}
		}

		[Category("Evvovik")]
		[Description("Gibt zurück oder setzt die Höhe des Tabs, der in den Separator gezeichnet werden kann. Der Default ist 5 Pixel.")]
		[Browsable(true)]
		public double TabHeight
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.TabHeightProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.TabHeightProperty, value);
			}
		}

		public static readonly DependencyProperty TabHeightProperty = DependencyProperty.Register
			("TabHeight",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(5.0,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.TabHeightPropertyChanged)));

		/// <summary>
		/// Same dependent values as for TabWidth: on a horizontal line TabHeight is the depth of
		/// the tab, so it drives MaxGlowRadius in the Flat modes and the top or bottom margin.
		/// </summary>
		private static void TabHeightPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.ConnectorPointProperty);
				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
				s.CoerceValue(SiCSeparatorTabShape.MaxGlowRadiusProperty);
				s.CoerceValue(SiCSeparatorTabShape.MarginProperty);

				s.CalcShapeMargins();
			}
		}

		/// <summary>
		/// Only used by FlatInvert. The filled area's far edge is pushed this many pixels beyond
		/// the tab's tip, on the side the tab points to.
		/// </summary>
		[Category("Evvovik")]
		[Description("Offset den die Fill-Flaeche ueber den Tab hinaus verlaengert wird.")]
		[Browsable(true)]
		public double FlatInvertOffset
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.FlatInvertOffsetProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.FlatInvertOffsetProperty, value);
			}
		}

		public static readonly DependencyProperty FlatInvertOffsetProperty = DependencyProperty.Register
			("FlatInvertOffset",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(10.0));

		/// <summary>
		/// Radius of the two arcs that round the outer corners of the tab. CreateGeometry offsets
		/// the arc end points by this amount from the tab's corners.
		/// </summary>
		[Category("Evvovik")]
		[Description("Radius der aeusseren Tab-Kanten.")]
		[Browsable(true)]
		public double TabCornerRadius
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.TabCornerRadiusProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.TabCornerRadiusProperty, value);
			}
		}

		public static readonly DependencyProperty TabCornerRadiusProperty = DependencyProperty.Register
			("TabCornerRadius",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(5.0));

		/// <summary>
		/// Written by CalcShapeMargins from the tab size and direction; nothing else in this class
		/// sets it.
		/// </summary>
		[Category("Evvovik")]
		[Description("Margin fuer das FirstShape-Objekt")]
		[Browsable(true)]
		public Thickness FirstShapeMargin
		{
			get
			{
				return (Thickness)GetValue(SiCSeparatorTabShape.FirstShapeMarginProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.FirstShapeMarginProperty, value);
			}
		}

		public static readonly DependencyProperty FirstShapeMarginProperty = DependencyProperty.Register
			("FirstShapeMargin",
			 typeof(Thickness),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(new Thickness(0, 0, 0, 0)));


		[Category("Evvovik")]
		[Description("Margin fuer das SecondShape-Objekt")]
		[Browsable(true)]
		public Thickness SecondShapeMargin
		{
			get
			{
				return (Thickness)GetValue(SiCSeparatorTabShape.SecondShapeMarginProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.SecondShapeMarginProperty, value);
			}
		}

		public static readonly DependencyProperty SecondShapeMarginProperty = DependencyProperty.Register
			("SecondShapeMargin",
			 typeof(Thickness),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(new Thickness(0, 0, 0, 0)));

		[Category("Evvovik")]
		[Description("Invertiert den Fuellbereich")]
		[Browsable(true)]
		public bool InvertFill
		{
			get
			{
				return (bool)GetValue(SiCSeparatorTabShape.InvertFillProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.InvertFillProperty, value);
			}
		}

		public static readonly DependencyProperty InvertFillProperty = DependencyProperty.Register
			("InvertFill",
			 typeof(bool),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(false));
		
		/// <summary>
		/// Selects how the shape is built and painted. None gives an open, stroked line; every
		/// other value gives a closed filled figure, zero stroke thickness and negative margins.
		/// </summary>
		[Category("Evvovik")]
		[Description("Gibt zurück oder setzt die Strategy mit der der Tab (Nubsi) gefüllt werden soll.")]
		[Browsable(true)]
		public SiESeparatorFillStrategy CurrentShapeFillStrategy
		{
			get
			{
				return (SiESeparatorFillStrategy)GetValue(SiCSeparatorTabShape.CurrentShapeFillStrategyProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.CurrentShapeFillStrategyProperty, value);
			}
		}

		public static readonly DependencyProperty CurrentShapeFillStrategyProperty = DependencyProperty.Register
			("CurrentShapeFillStrategy",
			 typeof(SiESeparatorFillStrategy),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(SiESeparatorFillStrategy.None,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.CurrentFillStrategyPropertyChanged)));

		/// <summary>
		/// The strategy decides whether a stroke is drawn, whether MaxGlowRadius is forced to the
		/// tab size, how the margins are set and which brush is used, so all four are re-coerced.
		/// </summary>
		private static void CurrentFillStrategyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.StrokeThicknessProperty);
				s.CoerceValue(SiCSeparatorTabShape.MaxGlowRadiusProperty);
				s.CoerceValue(SiCSeparatorTabShape.MarginProperty);
				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}

		/// <summary>
		/// Fill colour for the Flat modes and the inner colour of the radial glow, which fades to
		/// the same colour with alpha 0.
		/// </summary>
		[Browsable(true)]
		[Description("Gibt zurück oder setzt einen Wert, der die Farbe des Tabs festlegt. Default ist White.")]
		[Category("Evvovik")]
		public Color TabFillColor
		{
			get
			{
				return (Color)GetValue(SiCSeparatorTabShape.TabFillColorProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.TabFillColorProperty, value);
			}
		}

		/// <summary>
		/// Default is white at alpha 64 of 255, so the tab is only partly opaque.
		/// </summary>
		public static readonly DependencyProperty TabFillColorProperty = DependencyProperty.Register
			("TabFillColor",
			 typeof(Color),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(Color.FromArgb(64, 255, 255, 255),
										   new PropertyChangedCallback(SiCSeparatorTabShape.TabFillColorPropertyChanged)));

		private static void TabFillColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}


		/// <summary>
		/// How far the glow or filled area reaches from the line. It becomes a negative margin and
		/// an offset in the geometry, and in the Flat modes coercion replaces it with the tab
		/// depth.
		/// </summary>
		[Description("Gibt zurück oder setzt einen Wert, der den maximalen Radius des Separator-Glows festlegt. Default ist 80.")]
		[Category("Evvovik")]
		[Browsable(true)]
		public double MaxGlowRadius
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.MaxGlowRadiusProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.MaxGlowRadiusProperty, value);
			}
		}

		public static readonly DependencyProperty MaxGlowRadiusProperty = DependencyProperty.Register
			("MaxGlowRadius",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(80.0,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.MaxGlowRadiusPropertyChanged), new CoerceValueCallback(MaxGlowRadiusCoerceValue)));

		private static void MaxGlowRadiusPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.MarginProperty);
				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}

		/// <summary>
		/// In the Flat and FlatInvert modes the set value is ignored and the tab's depth is
		/// returned instead; the other strategies keep the base value.
		/// </summary>
		private static object MaxGlowRadiusCoerceValue(DependencyObject sender, object baseValue)
		{
			var val = (double)baseValue;
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				// Example: horizontal, Flat, TabHeight 5 and MaxGlowRadius set to 80 gives an
				// effective radius of 5; switching to RadialGlow brings back 80, because coercion
				// restarts from the base value.
				if (s.CurrentShapeFillStrategy == SiESeparatorFillStrategy.Flat ||
				    s.CurrentShapeFillStrategy == SiESeparatorFillStrategy.FlatInvert)
				{
					switch (s.CurrentOrientation)
					{
						case Orientation.Horizontal:
							val = s.TabHeight;
							break;

						case Orientation.Vertical:
							val = s.TabWidth;
							break;
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Optional upper limit on the glow radius along the line. 0 or less means no limit, and
		/// the radius then only depends on the distance to the nearer end of the line.
		/// </summary>
		[Category("Evvovik")]
		[Description("Gibt zurück oder setzt einen Wert, der die maximale Ausdehnung des Separator-Glows festlegt. Default ist 0 (so breit wie der Separator).")]
		[Browsable(true)]
		public double MaxGlowSpread
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.MaxGlowSpreadProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.MaxGlowSpreadProperty, value);
			}
		}

		public static readonly DependencyProperty MaxGlowSpreadProperty = DependencyProperty.Register
			("MaxGlowSpread",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(0.0,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.MaxGlowSpreadPropertyChanged)));

		private static void MaxGlowSpreadPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}

		/// <summary>
		/// Length of the line used to fit the glow. NaN, the default, makes FillCoerceValue fall
		/// back to ActualWidth. ClippingHeight works the same way for vertical lines with
		/// ActualHeight.
		/// </summary>
		[Browsable(false)]
		public double ClippingWidth
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.ClippingWidthProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.ClippingWidthProperty, value);
			}
		}

		public static readonly DependencyProperty ClippingWidthProperty = DependencyProperty.Register
			("ClippingWidth",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(double.NaN,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.ClippingWidthPropertyChanged)));

		private static void ClippingWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}

		[Browsable(false)]
		public double ClippingHeight
		{
			get
			{
				return (double)GetValue(SiCSeparatorTabShape.ClippingHeightProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.ClippingHeightProperty, value);
			}
		}

		public static readonly DependencyProperty ClippingHeightProperty = DependencyProperty.Register
			("ClippingHeight",
			 typeof(double),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(double.NaN,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.ClippingHeightPropertyChanged)));

		private static void ClippingHeightPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(SiCSeparatorTabShape.FillProperty);
			}
		}


		/// <summary>
		/// Replaces whatever Fill is set with a brush derived from the fill strategy, TabFillColor,
		/// the connector point and the glow settings. A strategy value not handled by the switch
		/// keeps the brush passed in.
		/// </summary>
		private static object FillCoerceValue(DependencyObject sender, object baseValue)
		{
			var val = baseValue as Brush;
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				switch (s.CurrentShapeFillStrategy)
				{
					// Nothing is filled, but a transparent brush is still set rather than none.
					case SiESeparatorFillStrategy.None:
						val = new SolidColorBrush(Colors.Transparent);
						break;

					// Both Flat modes paint the closed figure in one solid colour; only the
					// geometry tells them apart.
					case SiESeparatorFillStrategy.Flat:
					case SiESeparatorFillStrategy.FlatInvert:
						val = new SolidColorBrush(s.TabFillColor);
						break;

					// The glow needs a connector position as its centre. Without a valid point the
					// result is transparent.
					case SiESeparatorFillStrategy.RadialGlow:

						if (s.IsConnectorPointValid)
						{
							var center = new Point(0, 0);
							double radiusx, radiusy, xClip, yClip;
							RadialGradientBrush rb;
							Color transparentColor;

							// Horizontal: for Up the centre is at the tab's X on the top edge (y
							// 0); for Down it sits at the far edge, MaxGlowRadius plus TabHeight
							// down, which is where the geometry puts the bottom of the glow area.
							if (s.CurrentOrientation == Orientation.Horizontal)
							{
								// Richtung des Spots
								if (s.ConnectorDirection == SiEConnectorDirection.Up)
								{
									center = new Point(s.ConnectorPoint.X, 0);
								}
								else if (s.ConnectorDirection == SiEConnectorDirection.Down)
								{
									center = new Point(s.ConnectorPoint.X, s.MaxGlowRadius + s.TabHeight);
								}
								else
								{
									val = new SolidColorBrush(Colors.Transparent);
								}

								// Clipping des Spots
								xClip = s.ClippingWidth;
								// A clipping width of NaN means the whole arranged width of the
								// line is used.
								if (Double.IsNaN(xClip))
								{
									xClip = s.ActualWidth;
								}

								// The radius is 75% of the distance from the connector to the
								// nearer end of the line, so the glow fades out before it reaches
								// either end. Example: xClip 200 and X 150: 150 > 100, so both
								// radii are (200 − 150) × 0.75 = 37.5.
								if (s.ConnectorPoint.X > xClip / 2.0)
								{
									radiusx = ( xClip - s.ConnectorPoint.X ) * 0.75;
									radiusy = ( xClip - s.ConnectorPoint.X ) * 0.75;
								}
								else
								{
									radiusx = s.ConnectorPoint.X * 0.75;
									radiusy = s.ConnectorPoint.X * 0.75;
								}

								// A positive MaxGlowSpread caps the radius along the line; from
								// the previous example, a spread of 20 reduces radiusx to 20.
								if (s.MaxGlowSpread > 0)
								{
									radiusx = Math.Min(s.MaxGlowSpread, radiusx);
								}
								// The radius across the line is capped at 75% of MaxGlowRadius;
								// with the default 80 that is 60.
								radiusy = Math.Min(radiusy, s.MaxGlowRadius * 0.75);
							}
							else
							{
								// Vertical mirrors the horizontal case: Left puts the centre at x
								// 0, and Right puts it at MaxGlowRadius plus TabWidth.
								if (s.ConnectorDirection == SiEConnectorDirection.Left)
								{
									center = new Point(0, s.ConnectorPoint.Y);
								}
								else if (s.ConnectorDirection == SiEConnectorDirection.Right)
								{
									center = new Point(s.MaxGlowRadius + s.TabWidth, s.ConnectorPoint.Y);
								}
								else
								{
									val = new SolidColorBrush(Colors.Transparent);
								}

								// Clipping des Spots
								yClip = s.ClippingHeight;
								if (Double.IsNaN(yClip))
								{
									yClip = s.ActualHeight;
								}

								// Same 75% rule as above, measured along Y against ClippingHeight
								// or ActualHeight.
								if (s.ConnectorPoint.Y > yClip / 2.0)
								{
									radiusx = ( yClip - s.ConnectorPoint.Y ) * 0.75;
									radiusy = ( yClip - s.ConnectorPoint.Y ) * 0.75;
								}
								else
								{
									radiusx = s.ConnectorPoint.Y * 0.75;
									radiusy = s.ConnectorPoint.Y * 0.75;
								}

								// Here X is across the line, so MaxGlowRadius caps radiusx and
								// MaxGlowSpread caps radiusy, the reverse of the horizontal case.
								radiusx = Math.Min(radiusx, s.MaxGlowRadius * 0.75);

								if (s.MaxGlowSpread > 0)
								{
									radiusy = Math.Min(s.MaxGlowSpread, radiusy);
								}
							}

							// Centre and gradient origin coincide, so the colour fades evenly
							// outward in every direction from the connector.
							rb = new RadialGradientBrush();
							rb.Center = center;
							rb.GradientOrigin = center;
							rb.RadiusX = radiusx;
							rb.RadiusY = radiusy;
							// Absolute mapping makes the centre and radii pixel values in the
							// shape's own coordinates, not fractions of its bounding box.
							rb.MappingMode = BrushMappingMode.Absolute;

							// Copy of the tab colour with alpha 0, so the outer gradient stop
							// fades without shifting hue.
							transparentColor = s.TabFillColor;
							transparentColor.A = 0;

							rb.GradientStops.Add(new GradientStop(s.TabFillColor, 0.0));
							rb.GradientStops.Add(new GradientStop(transparentColor, 1.0));

							val = rb;
						}
						else
						{
							val = new SolidColorBrush(Colors.Transparent);
						}
						break;
				}
			}

			return val;
		}

		/// <summary>
		/// For every strategy except None the margins become negative, so the shape draws past its
		/// layout slot: the tab depth on the side the tab points to and MaxGlowRadius (plus 1 on
		/// some sides) on the other. With None the set margin is kept.
		/// </summary>
		private static object MarginCoerceValue(DependencyObject sender, object baseValue)
		{
			var val = (Thickness)baseValue;
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (s.CurrentShapeFillStrategy != SiESeparatorFillStrategy.None)
				{
					if (s.CurrentOrientation == Orientation.Horizontal)
					{
						// Horizontal Up: the top margin is minus TabHeight, so the tab extends
						// upward, and the bottom is minus (MaxGlowRadius + 1), so the glow extends
						// downward. Any other horizontal direction, None included, takes the
						// mirrored layout.
						if (s.ConnectorDirection == SiEConnectorDirection.Up)
						{
							val = new Thickness
							{
								Left = 0,
								Top = -s.TabHeight,
								Right = 0,
								Bottom = -s.MaxGlowRadius - 1
							};
						}
						else
						{
							val = new Thickness
							{
								Left = 0,
								Top = -s.MaxGlowRadius,
								Right = 0,
								Bottom = -s.TabHeight
							};
						}
					}
					else
					{
						// Vertical Right: the left margin is minus MaxGlowRadius and the right
						// margin is minus TabWidth. Any other vertical direction mirrors this,
						// with 1 extra pixel on the right.
						if (s.ConnectorDirection == SiEConnectorDirection.Right)
						{
							val = new Thickness
							{
								Left = -s.MaxGlowRadius,
								Top = 0,
								Right = -s.TabWidth,
								Bottom = 0
							};
						}
						else
						{
							val = new Thickness
							{
								Left = -s.TabWidth,
								Top = 0,
								Right = -s.MaxGlowRadius - 1,
								Bottom = 0
							};
						}
					}
				}
			}

			return val;
		}

		/// <summary>
		/// Filled strategies draw no outline: any set StrokeThickness is coerced to 0 unless the
		/// strategy is None.
		/// </summary>
		private static object StrokeThicknessCoerceValue(DependencyObject sender, object baseValue)
		{
			var val = (double)baseValue;
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (s.CurrentShapeFillStrategy != SiESeparatorFillStrategy.None)
				{
					val = 0.0;
				}
			}

			return val;
		}

		#endregion

		/// <summary>
		/// Miter joins keep the tab's corner joints sharp, and the shape is not hit-testable, so
		/// mouse input goes to whatever lies beneath it.
		/// </summary>
		public SiCSeparatorTabShape()
		{
			this.StrokeLineJoin = PenLineJoin.Miter;
			this.SnapsToDevicePixels = true;
			this.IsHitTestVisible = false;
			_currentArrangedSize = Size.Empty;
		}

		/// <summary>
		/// Adds this class's coercion callbacks to the inherited Fill, Margin and StrokeThickness
		/// properties; without them those properties would not follow the strategy and the tab
		/// settings.
		/// </summary>
		static SiCSeparatorTabShape()
		{
			FillProperty.OverrideMetadata(typeof(SiCSeparatorTabShape), new FrameworkPropertyMetadata(null, FillCoerceValue));
			MarginProperty.OverrideMetadata(typeof(SiCSeparatorTabShape), new FrameworkPropertyMetadata(null, MarginCoerceValue));
			StrokeThicknessProperty.OverrideMetadata(typeof(SiCSeparatorTabShape), new FrameworkPropertyMetadata(null, StrokeThicknessCoerceValue));
		}

		/// <summary>
		/// Re-coerces dependent values when inherited properties or the class's own inputs change;
		/// this covers properties without a change callback of their own, such as ActualWidth,
		/// ActualHeight and Visibility.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			// Calling base first runs the registered change callbacks, so IsConnectorPointValid is
			// already updated when Fill is re-coerced below.
			base.OnPropertyChanged(e);

			DependencyProperty prop = e.Property;
			if (prop == ActualHeightProperty || prop == ActualWidthProperty)
			{
				CoerceValue(SiCSeparatorTabShape.ConnectorPointProperty);
			}

			// Keeps MaxGlowRadius equal to the tab depth in the Flat modes when the tab is
			// resized.
			if (prop == TabHeightProperty || prop == TabWidthProperty)
			{
				if (this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.Flat || this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.FlatInvert)
				{
					this.CoerceValue(SiCSeparatorTabShape.MaxGlowRadiusProperty);
				}
			}

			// Each of these is read by FillCoerceValue, or changes the size it falls back to, so
			// the glow brush is rebuilt whenever one of them changes.
			if (prop == SiCSeparatorTabShape.ConnectorPointProperty ||
				prop == SiCSeparatorTabShape.ConnectorDirectionProperty ||
				prop == CurrentOrientationProperty ||
				prop == VisibilityProperty ||
				prop == SiCSeparatorTabShape.MaxGlowRadiusProperty ||
				prop == SiCSeparatorTabShape.MaxGlowSpreadProperty ||
				prop == SiCSeparatorTabShape.ClippingHeightProperty ||
				prop == SiCSeparatorTabShape.ClippingWidthProperty ||
				prop == ActualHeightProperty ||
				prop == ActualWidthProperty ||
				prop == SiCSeparatorTabShape.TabFillColorProperty
			   )
			{
				CoerceValue(FillProperty);
			}

			// MarginCoerceValue reads these inputs, so the margin is recalculated when they
			// change.
			if (prop == SiCSeparatorTabShape.MaxGlowRadiusProperty ||
				prop == CurrentOrientationProperty ||
				prop == SiCSeparatorTabShape.ConnectorDirectionProperty
			   )
			{
				CoerceValue(MarginProperty);
			}
		}

		/// <summary>
		/// Keeps the arranged size before the base arrange runs, so the geometry is built for the
		/// size actually given.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			_currentArrangedSize = new Size(finalSize.Width, finalSize.Height);

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// The desired size comes from GetNaturalSize; the constraint does not affect it.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			return GetNaturalSize();
		}

		/// <summary>
		/// Builds the path from 2 to 12 computed points. Segments run along the line to the tab,
		/// around it with two quarter arcs and on to the far end; a filled strategy also returns
		/// along a far edge to close the figure.
		/// </summary>
		protected override System.Windows.Media.Geometry CreateGeometry()
		{
			var g = new PathGeometry();
			var segments = new Collection<PathSegment>();

			// Offsetting by half the stroke thickness keeps the full stroke inside the shape's
			// bounds at coordinate 0.
			double strokeThicknessHalf = GetStrokeThickness() / 2;
			double tabWidthHalf = TabWidth / 2;
			double tabHeightHalf = TabHeight / 2;

			// Where the line starts along its axis: 0 normally, or half a tab before a negative
			// connector coordinate so the tab stays on the line. Example: X −10 with TabWidth 5
			// gives ce −12.5.
			double ce = 0;
			double xMax = _currentArrangedSize.Width;
			double yMax = _currentArrangedSize.Height;

			if (CurrentOrientation == Orientation.Horizontal)
			{
				if (this.ConnectorPoint.X < 0)
				{
					ce = ConnectorPoint.X - tabWidthHalf;
				}
			}
			else if (CurrentOrientation == Orientation.Vertical)
			{
				if (this.ConnectorPoint.Y < 0)
				{
					ce = ConnectorPoint.Y - tabHeightHalf;
				}
			}

			// Open, unfilled path. By default the tab points all collapse onto the line, giving a
			// straight stroke from ce to the far end.
			if (CurrentShapeFillStrategy == SiESeparatorFillStrategy.None)
			{
				var p1 = new Point(strokeThicknessHalf, ce);
				var p2 = new Point(strokeThicknessHalf, 0);
				var p3 = new Point(strokeThicknessHalf, 0);
				var p4 = new Point(strokeThicknessHalf, 0);
				var p5 = new Point(strokeThicknessHalf, 0);
				var p6 = new Point(strokeThicknessHalf, 0);
				var p7 = new Point(strokeThicknessHalf, 0);
				var p8 = new Point(strokeThicknessHalf, yMax);

				if (CurrentOrientation == Orientation.Horizontal)
				{
					p1 = new Point(ce, strokeThicknessHalf);
					p2 = new Point(0, strokeThicknessHalf);
					p3 = new Point(0, strokeThicknessHalf);
					p4 = new Point(0, strokeThicknessHalf);
					p5 = new Point(0, strokeThicknessHalf);
					p6 = new Point(0, strokeThicknessHalf);
					p7 = new Point(0, strokeThicknessHalf);
					p8 = new Point(xMax, strokeThicknessHalf);
				}

				// The tab is drawn only if the direction is across the line and the connector
				// point is valid; in all other cases the straight default stays.
				if (CurrentOrientation == Orientation.Horizontal)
				{
					if (ConnectorDirection == SiEConnectorDirection.Up || ConnectorDirection == SiEConnectorDirection.Down)
					{
						if (this.IsConnectorPointValid)
						{
							// Example, Up: X 50, TabWidth 20, TabHeight 8, TabCornerRadius 3,
							// stroke 1: p2 (40,8), p3 (40,3.5), p4 (43,0.5), p5 (57,0.5), p6
							// (60,3.5), p7 (60,8), then p8 (xMax,8). The line sits at TabHeight
							// and the tab rises to the top.
							if (ConnectorDirection == SiEConnectorDirection.Up)
							{
								p1 = new Point(ce, TabHeight);
								p2 = new Point(ConnectorPoint.X - tabWidthHalf, TabHeight);
								p3 = new Point(ConnectorPoint.X - tabWidthHalf, strokeThicknessHalf + TabCornerRadius);
								p4 = new Point(ConnectorPoint.X - tabWidthHalf + TabCornerRadius, strokeThicknessHalf);
								p5 = new Point(ConnectorPoint.X + tabWidthHalf - TabCornerRadius, strokeThicknessHalf);
								p6 = new Point(ConnectorPoint.X + tabWidthHalf, strokeThicknessHalf + TabCornerRadius);
								p7 = new Point(ConnectorPoint.X + tabWidthHalf, TabHeight);
								p8 = new Point(xMax, TabHeight);
							}
							else if (ConnectorDirection == SiEConnectorDirection.Down)
							{
								p1 = new Point(ce, strokeThicknessHalf);
								p2 = new Point(ConnectorPoint.X - tabWidthHalf, strokeThicknessHalf);
								p3 = new Point(ConnectorPoint.X - tabWidthHalf, TabHeight - TabCornerRadius);
								p4 = new Point(ConnectorPoint.X - tabWidthHalf + TabCornerRadius, TabHeight);
								p5 = new Point(ConnectorPoint.X + tabWidthHalf - TabCornerRadius, TabHeight);
								p6 = new Point(ConnectorPoint.X + tabWidthHalf, TabHeight - TabCornerRadius);
								p7 = new Point(ConnectorPoint.X + tabWidthHalf, strokeThicknessHalf);
								p8 = new Point(xMax, strokeThicknessHalf);
							}
						}
					}
				}
				else if (CurrentOrientation == Orientation.Vertical)
				{
					if (ConnectorDirection == SiEConnectorDirection.Left || ConnectorDirection == SiEConnectorDirection.Right)
					{
						if (this.IsConnectorPointValid)
						{
							if (ConnectorDirection == SiEConnectorDirection.Left)
							{
								p1 = new Point(TabWidth, ce);
								p2 = new Point(TabWidth, ConnectorPoint.Y - tabHeightHalf);
								p3 = new Point(TabCornerRadius, ConnectorPoint.Y - tabHeightHalf);
								p4 = new Point(0, ConnectorPoint.Y - tabHeightHalf + TabCornerRadius);
								p5 = new Point(0, ConnectorPoint.Y + tabHeightHalf - TabCornerRadius);
								p6 = new Point(TabCornerRadius, ConnectorPoint.Y + tabHeightHalf);
								p7 = new Point(TabWidth, ConnectorPoint.Y + tabHeightHalf);
								p8 = new Point(TabWidth, yMax);
							}
							else if (ConnectorDirection == SiEConnectorDirection.Right)
							{
								// Right leaves p8 at its default (strokeThicknessHalf, yMax),
								// which already lies on this line.
								p1 = new Point(strokeThicknessHalf, ce);
								p2 = new Point(strokeThicknessHalf, ConnectorPoint.Y - tabHeightHalf);
								p3 = new Point(TabWidth - TabCornerRadius, ConnectorPoint.Y - tabHeightHalf);
								p4 = new Point(TabWidth, ConnectorPoint.Y - tabHeightHalf + TabCornerRadius);
								p5 = new Point(TabWidth, ConnectorPoint.Y + tabHeightHalf - TabCornerRadius);
								p6 = new Point(TabWidth - TabCornerRadius, ConnectorPoint.Y + tabHeightHalf);
								p7 = new Point(strokeThicknessHalf, ConnectorPoint.Y + tabHeightHalf);
							}
						}
					}
				}

				segments.Add(new LineSegment(p2, true));
				segments.Add(new LineSegment(p3, true));

				// Up and Right need clockwise corners, Down and Left counter-clockwise, so the
				// arcs bulge outward toward the tab's tip; with None or Auto no arcs are added.
				if (ConnectorDirection == SiEConnectorDirection.Up ||
				    ConnectorDirection == SiEConnectorDirection.Right)
				{
					var arcSegment = new ArcSegment(p4,
													new Size
													{
														Width = TabCornerRadius,
														Height = TabCornerRadius
													},
													90,
													false,
													SweepDirection.Clockwise,
													true);
					segments.Add(arcSegment);
				}
				else if (ConnectorDirection == SiEConnectorDirection.Down ||
						 ConnectorDirection == SiEConnectorDirection.Left)
				{
					var arcSegment = new ArcSegment(p4,
													new Size
													{
														Width = TabCornerRadius,
														Height = TabCornerRadius
													},
													90,
													false,
													SweepDirection.Counterclockwise,
													true);
					segments.Add(arcSegment);
				}

				segments.Add(new LineSegment(p5, true));

				if (ConnectorDirection == SiEConnectorDirection.Up ||
				    ConnectorDirection == SiEConnectorDirection.Right)
				{
					var arcSegment = new ArcSegment(p6,
													new Size
													{
														Width = TabCornerRadius,
														Height = TabCornerRadius
													},
													90,
													false,
													SweepDirection.Clockwise,
													true);
					segments.Add(arcSegment);
				}
				else if (ConnectorDirection == SiEConnectorDirection.Down ||
						 ConnectorDirection == SiEConnectorDirection.Left)
				{
					var arcSegment = new ArcSegment(p6,
													new Size
													{
														Width = TabCornerRadius,
														Height = TabCornerRadius
													},
													90,
													false,
													SweepDirection.Counterclockwise,
													true);
					segments.Add(arcSegment);
				}

				segments.Add(new LineSegment(p7, true));
				segments.Add(new LineSegment(p8, true));

				// false makes the figure unfilled, so only the stroke of this open line shows.
				var pathFigure = new PathFigure(p1, segments, false);
				g.Figures.Add(pathFigure);
			}
			else
			{
				// Filled strategies with no valid connector point return an empty geometry, so
				// nothing is drawn.
				if (this.IsConnectorPointValid)
				{
					double glowtop = 0;

					// glowtop moves the outline away from the origin so the glow or fill area fits
					// on the near side. With Flat and FlatInvert, MaxGlowRadius was coerced to the
					// tab depth, so Down and Right shift by the tab depth.
					if (this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.RadialGlow
						|| this.ConnectorDirection == SiEConnectorDirection.Down
						|| this.ConnectorDirection == SiEConnectorDirection.Right)
					{
						glowtop = this.MaxGlowRadius;
					}

					Point p1, p2, p5, p6, p7, p8, p9, p10, p11, p12;

					if (CurrentOrientation == Orientation.Horizontal)
					{
						// Up: p1 to p10 trace the line at TabHeight with the tab rising to the
						// top. p11 and p12 set the far edge that closes the figure.
						if (ConnectorDirection == SiEConnectorDirection.Up)
						{
							p1 = new Point(ce, TabHeight);
							p2 = new Point(this.ConnectorPoint.X - tabWidthHalf, TabHeight);
							p5 = new Point(this.ConnectorPoint.X - tabWidthHalf, TabCornerRadius + strokeThicknessHalf);
							p6 = new Point(this.ConnectorPoint.X - tabWidthHalf + TabCornerRadius, strokeThicknessHalf);
							p7 = new Point(this.ConnectorPoint.X + tabWidthHalf - TabCornerRadius, strokeThicknessHalf);
							p8 = new Point(this.ConnectorPoint.X + tabWidthHalf, TabCornerRadius + strokeThicknessHalf);
							p9 = new Point(this.ConnectorPoint.X + tabWidthHalf, TabHeight);
							p10 = new Point(xMax, TabHeight);

							// FlatInvert puts the closing edge FlatInvertOffset beyond the tab's
							// tip, so the fill covers the area around the tab rather than the tab
							// itself; otherwise the edge lies glowtop below the line.
							if (this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.FlatInvert)
							{
								p11 = new Point(ce, strokeThicknessHalf - this.FlatInvertOffset);
								p12 = new Point(xMax, strokeThicknessHalf - this.FlatInvertOffset);
							}
							else
							{
								p11 = new Point(ce, TabHeight + glowtop);
								p12 = new Point(xMax, TabHeight + glowtop);
							}
						}
						else if (ConnectorDirection == SiEConnectorDirection.Down)
						{
							// Down: the same outline shifted down by glowtop, so the glow area
							// above it falls within the positive coordinates.
							p1 = new Point(ce, strokeThicknessHalf + glowtop);
							p2 = new Point(this.ConnectorPoint.X - tabWidthHalf, strokeThicknessHalf + glowtop);
							p5 = new Point(this.ConnectorPoint.X - tabWidthHalf, TabHeight - TabCornerRadius + glowtop);
							p6 = new Point(this.ConnectorPoint.X - tabWidthHalf + TabCornerRadius, TabHeight + glowtop);
							p7 = new Point(this.ConnectorPoint.X + tabWidthHalf - TabCornerRadius, TabHeight + glowtop);
							p8 = new Point(this.ConnectorPoint.X + tabWidthHalf, TabHeight - TabCornerRadius + glowtop);
							p9 = new Point(this.ConnectorPoint.X + tabWidthHalf, strokeThicknessHalf + glowtop);
							p10 = new Point(xMax, strokeThicknessHalf + glowtop);

							// FlatInvert closes past the tab tip by FlatInvertOffset; otherwise
							// the closing edge at TabHeight lies on the glow side above the line.
							if (this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.FlatInvert)
							{
								p11 = new Point(ce, TabHeight + strokeThicknessHalf +
															glowtop + this.FlatInvertOffset);
								p12 = new Point(xMax, TabHeight + strokeThicknessHalf +
															  glowtop + this.FlatInvertOffset);
							}
							else
							{
								p11 = new Point(ce, TabHeight);
								p12 = new Point(xMax, TabHeight);
							}
						}
						else
						{
							// A direction that is not across the line gives a straight line with a
							// band glowtop wide on the negative side and no tab.
							p1 = new Point(ce, strokeThicknessHalf);
							p2 = new Point(0, strokeThicknessHalf);
							p5 = new Point(0, strokeThicknessHalf);
							p6 = new Point(0, strokeThicknessHalf);
							p7 = new Point(0, strokeThicknessHalf);
							p8 = new Point(0, strokeThicknessHalf);
							p9 = new Point(0, strokeThicknessHalf);
							p10 = new Point(xMax, strokeThicknessHalf);
							p11 = new Point(ce, strokeThicknessHalf - glowtop);
							p12 = new Point(xMax, strokeThicknessHalf - glowtop);
						}
					}
					else
					{
						// Left mirrors Up on the X axis: the line is at TabWidth, the tab reaches
						// x 0, and FlatInvert pushes the closing edge to −FlatInvertOffset.
						if (this.ConnectorDirection == SiEConnectorDirection.Left)
						{
							p1 = new Point(this.TabWidth, ce);
							p2 = new Point(this.TabWidth, this.ConnectorPoint.Y - tabHeightHalf);
							p5 = new Point(this.TabCornerRadius, this.ConnectorPoint.Y - tabHeightHalf);
							p6 = new Point(0, this.ConnectorPoint.Y - tabHeightHalf + this.TabCornerRadius);
							p7 = new Point(0, this.ConnectorPoint.Y + tabHeightHalf - this.TabCornerRadius);
							p8 = new Point(this.TabCornerRadius, this.ConnectorPoint.Y + tabHeightHalf);
							p9 = new Point(this.TabWidth, this.ConnectorPoint.Y + tabHeightHalf);
							p10 = new Point(this.TabWidth, yMax);

							if (this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.FlatInvert)
							{
								p11 = new Point(-this.FlatInvertOffset, ce);
								p12 = new Point(-this.FlatInvertOffset, yMax);
							}
							else
							{
								p11 = new Point(this.TabWidth + glowtop, ce);
								p12 = new Point(this.TabWidth + glowtop, yMax);
							}
						}
						else if (this.ConnectorDirection == SiEConnectorDirection.Right)
						{
							// Right mirrors Down: everything shifts right by glowtop so the glow
							// area left of the line stays at positive X.
							p1 = new Point(strokeThicknessHalf + glowtop, ce);
							p2 = new Point(strokeThicknessHalf + glowtop, this.ConnectorPoint.Y - tabHeightHalf);
							p5 = new Point(this.TabWidth - this.TabCornerRadius + glowtop, this.ConnectorPoint.Y - tabHeightHalf);
							p6 = new Point(this.TabWidth + glowtop, this.ConnectorPoint.Y - tabHeightHalf + this.TabCornerRadius);
							p7 = new Point(this.TabWidth + glowtop, this.ConnectorPoint.Y + tabHeightHalf - this.TabCornerRadius);
							p8 = new Point(this.TabWidth - this.TabCornerRadius + glowtop, this.ConnectorPoint.Y + tabHeightHalf);
							p9 = new Point(strokeThicknessHalf + glowtop, this.ConnectorPoint.Y + tabHeightHalf);
							p10 = new Point(strokeThicknessHalf + glowtop, yMax);

							if (this.CurrentShapeFillStrategy == SiESeparatorFillStrategy.FlatInvert)
							{
								p11 = new Point(strokeThicknessHalf + glowtop + this.TabWidth + this.FlatInvertOffset, ce);
								p12 = new Point(strokeThicknessHalf + glowtop + this.TabWidth + this.FlatInvertOffset, yMax);
							}
							else
							{
								p11 = new Point(this.TabWidth, ce);
								p12 = new Point(this.TabWidth, yMax);
							}
						}
						else
						{
							// Vertical counterpart of the straight band, used when the direction
							// is not Left or Right.
							p1 = new Point(strokeThicknessHalf, ce);
							p2 = new Point(strokeThicknessHalf, 0);
							p5 = new Point(strokeThicknessHalf, 0);
							p6 = new Point(strokeThicknessHalf, 0);
							p7 = new Point(strokeThicknessHalf, 0);
							p8 = new Point(strokeThicknessHalf, 0);
							p9 = new Point(strokeThicknessHalf, 0);
							p10 = new Point(strokeThicknessHalf, yMax);
							p11 = new Point(strokeThicknessHalf - glowtop, ce);
							p12 = new Point(strokeThicknessHalf - glowtop, yMax);
						}
					}

					// p5 to p8 play the roles of p3 to p6 in the open path; the arc directions
					// follow the same rule.
					segments.Add(new LineSegment(p2, true));
					segments.Add(new LineSegment(p5, true));

					if (ConnectorDirection == SiEConnectorDirection.Up ||
					    ConnectorDirection == SiEConnectorDirection.Right)
					{
						var arcSegment = new ArcSegment(p6,
														new Size
														{
															Width = TabCornerRadius,
															Height = TabCornerRadius
														},
														90,
														false,
														SweepDirection.Clockwise,
														true);
						segments.Add(arcSegment);
					}
					else if (ConnectorDirection == SiEConnectorDirection.Down ||
							 ConnectorDirection == SiEConnectorDirection.Left)
					{
						var arcSegment = new ArcSegment(p6,
														new Size
														{
															Width = TabCornerRadius,
															Height = TabCornerRadius
														},
														90,
														false,
														SweepDirection.Counterclockwise,
														true);
						segments.Add(arcSegment);
					}

					segments.Add(new LineSegment(p7, true));

					if (ConnectorDirection == SiEConnectorDirection.Up ||
					    ConnectorDirection == SiEConnectorDirection.Right)
					{
						var arcSegment = new ArcSegment(p8,
														new Size
														{
															Width = TabCornerRadius,
															Height = TabCornerRadius
														},
														90,
														false,
														SweepDirection.Clockwise,
														true);
						segments.Add(arcSegment);
					}
					else if (ConnectorDirection == SiEConnectorDirection.Down ||
							 ConnectorDirection == SiEConnectorDirection.Left)
					{
						var arcSegment = new ArcSegment(p8,
														new Size
														{
															Width = TabCornerRadius,
															Height = TabCornerRadius
														},
														90,
														false,
														SweepDirection.Counterclockwise,
														true);
						segments.Add(arcSegment);
					}

					segments.Add(new LineSegment(p9, true));
					segments.Add(new LineSegment(p10, true));
					// p12 is visited before p11 so that the return edge runs back from the far end
					// toward the start and the outline does not cross itself.
					segments.Add(new LineSegment(p12, true));
					segments.Add(new LineSegment(p11, true));

					// true makes the figure filled and closed from p11 back to p1.
					var pathFigure = new PathFigure(p1, segments, true);
					g.Figures.Add(pathFigure);
				}
			}

			return g;
		}

        /// <summary>
        /// Position of the tab's centre. Only X is used for a horizontal line and only Y for a
        /// vertical one, but validity needs both to be numbers.
        /// </summary>
        [Category("Evvovik")]
        [Description("Gibt zurück oder setzt den Offset des Connectors auf Basis der ConnectorDirection.")]
        [Browsable(true)]
        public Point ConnectorPoint
		{
			get
			{
				return (Point)GetValue(SiCSeparatorTabShape.ConnectorPointProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.ConnectorPointProperty, value);
			}
		}

        /// <summary>
        /// The default (NaN, NaN) means no connector, so IsConnectorPointValid starts false and no
        /// tab is drawn.
        /// </summary>
        public static readonly DependencyProperty ConnectorPointProperty = DependencyProperty.Register
			("ConnectorPoint",
			 typeof(Point),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(new Point(double.NaN, double.NaN),
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.ConnectorPointPropertyChanged), new CoerceValueCallback(ConnectorPointCoerceValue)));

		/// <summary>
		/// Keeps IsConnectorPointValid in step with the point. SetCurrentValue changes the value
		/// without replacing a binding or local value on it.
		/// </summary>
		private static void ConnectorPointPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				var newpoint = args.NewValue as Point?;

				if (newpoint != null)
				{
					var p = (Point)newpoint;

					// Example: (40, NaN) marks the point invalid even on a horizontal line, where
					// only X is used.
					if (!double.IsNaN(p.X) && !double.IsNaN(p.Y))
					{
						s.SetCurrentValue(SiCSeparatorTabShape.IsConnectorPointValidProperty, true);
					}
					else
					{
						s.SetCurrentValue(SiCSeparatorTabShape.IsConnectorPointValidProperty, false);
					}
				}
			}
		}

		/// <summary>
		/// Returns the base value unchanged; the CoerceValue calls on this property re-run it.
		/// </summary>
		private static object ConnectorPointCoerceValue(DependencyObject sender, object baseValue)
		{
			object val = baseValue;

			return val;
		}

		/// <summary>
		/// Side the tab points to. After coercion a horizontal line keeps only Up, Down or None,
		/// and a vertical one only Left, Right or None.
		/// </summary>
		[Description("Gibt zurück oder setzt die Position eines Connectors (wie z.B. ein Nubsi).")]
		[Category("Evvovik")]
		[Browsable(true)]
		public SiEConnectorDirection ConnectorDirection
		{
			get
			{
				return (SiEConnectorDirection)GetValue(SiCSeparatorTabShape.ConnectorDirectionProperty);
			}
			set
			{
				SetValue(SiCSeparatorTabShape.ConnectorDirectionProperty, value);
			}
		}

		public static readonly DependencyProperty ConnectorDirectionProperty = DependencyProperty.Register
			("ConnectorDirection",
			 typeof(SiEConnectorDirection),
			 typeof(SiCSeparatorTabShape),
			 new FrameworkPropertyMetadata(SiEConnectorDirection.None,
										   FrameworkPropertyMetadataOptions.AffectsMeasure |
										   FrameworkPropertyMetadataOptions.AffectsArrange |
										   FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(SiCSeparatorTabShape.ConnectorDirectionPropertyChanged), new CoerceValueCallback(ConnectorDirectionCoerceValue)));

		/// <summary>
		/// A new direction changes which side the tab and the first and second shape sit on, so the
		/// margins are recalculated.
		/// </summary>
		private static void ConnectorDirectionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (args.NewValue == null)
				{
					return;
				}

				s.CoerceValue(ConnectorPointProperty);
				s.CalcShapeMargins();
			}
		}

		/// <summary>
		/// Directions that do not cross the line, and Auto, are coerced to None. Example: Vertical
		/// with Up gives None, so the line is drawn straight.
		/// </summary>
		private static object ConnectorDirectionCoerceValue(DependencyObject sender, object baseValue)
		{
			object val = baseValue;
			var s = sender as SiCSeparatorTabShape;

			if (s != null)
			{
				if (baseValue != null)
				{
					var p = (SiEConnectorDirection)baseValue;

					if (s.CurrentOrientation == Orientation.Horizontal)
					{
						if (p == SiEConnectorDirection.Auto || p == SiEConnectorDirection.Left || p == SiEConnectorDirection.Right)
						{
							val = SiEConnectorDirection.None;
						}
					}
					else if (s.CurrentOrientation == Orientation.Vertical)
					{
						if (p == SiEConnectorDirection.Auto || p == SiEConnectorDirection.Down || p == SiEConnectorDirection.Up)
						{
							val = SiEConnectorDirection.None;
						}
					}
				}
			}

			return val;
		}

		#region SiIConnectorTarget

		/// <summary>
		/// Part of SiIConnectorTarget; the protected Raise methods are the only places in this
		/// class that fire these events.
		/// </summary>
		public event EventHandler Disconnected;

		public event EventHandler PositionChanged;

		protected void RaisePositionChanged()
		{
			// The handler is copied first, so a subscriber removed between the null check and the
			// call cannot cause a null invocation.
			EventHandler handler = PositionChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		protected void RaiseDisconnected()
		{
			EventHandler handler = Disconnected;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion


		/// <summary>
		/// Sets FirstShapeMargin and SecondShapeMargin to the tab depth on the tab's side, half a
		/// pixel apart. A direction of None or Auto leaves both unchanged.
		/// </summary>
		private void CalcShapeMargins()
		{
			// Example, Down with TabHeight 5: First gets bottom −4.5, Second gets top 1 and bottom
			// −5.5.
			if (ConnectorDirection == SiEConnectorDirection.Down)
			{
				FirstShapeMargin = new Thickness(0, 0, 0, -this.TabHeight + 0.5);
				SecondShapeMargin = new Thickness(0, 1, 0, -this.TabHeight - 0.5);
			}
			else if (ConnectorDirection == SiEConnectorDirection.Up)
			{
				FirstShapeMargin = new Thickness(0, -this.TabHeight - 0.5,0,0);
				SecondShapeMargin = new Thickness(0, -this.TabHeight + 0.5,0,0);
			}
			else if (ConnectorDirection == SiEConnectorDirection.Left)
			{
				FirstShapeMargin = new Thickness(-this.TabWidth - 0.5, 0, 0, 0);
				SecondShapeMargin = new Thickness(-this.TabWidth + 0.5, 0, 0, 0);
			}
			else if (ConnectorDirection == SiEConnectorDirection.Right)
			{
				// Right mirrors Down on the X axis: Second gets a 1-pixel left margin and a right
				// margin one pixel more negative than First's.
				FirstShapeMargin = new Thickness(0,0,-this.TabWidth + 0.5,0);
				SecondShapeMargin = new Thickness(1,0,-this.TabWidth - 0.5,0);
			}
		}
	}
}
