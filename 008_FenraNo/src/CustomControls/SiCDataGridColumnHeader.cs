using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using FenraNo.CustomControls.Primitives;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Class that represents a SiCDataGridColumnHeader.
    /// </summary>
    [TemplatePart(Name = TemplatePartNameRightHeaderGripper, Type = typeof(SiCThumb))]
    public class SiCDataGridColumnHeader : DataGridColumnHeader
    {
        #region Fields

        /// <summary>
        /// The template must name its right gripper exactly like this and make it an SiCThumb, or
        /// double-click blocking is never wired up.
        /// </summary>
        private const string TemplatePartNameRightHeaderGripper = "PART_RightHeaderGripper";
        private SiCThumb _rightHeaderGripper;

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="PreviousColumn"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty PreviousColumnProperty =
                DependencyProperty.Register(
                    "PreviousColumn",
                    typeof(SiIDataGridColumn),
                    typeof(SiCDataGridColumnHeader));

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="NextColumn"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty NextColumnProperty =
                DependencyProperty.Register(
                    "NextColumn",
                    typeof(SiIDataGridColumn),
                    typeof(SiCDataGridColumnHeader));

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="IsFirstItem"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty IsFirstItemProperty =
                DependencyProperty.Register(
                    "IsFirstItem",
                    typeof(bool),
                    typeof(SiCDataGridColumnHeader),
                    new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Represents the underlying <see cref="DependencyProperty"/> for the <see cref="IsLastItem"/> property.
        /// </summary>
        /// <returns>The underlying DependencyProperty.</returns>
        public static readonly DependencyProperty IsLastItemProperty =
                DependencyProperty.Register(
                    "IsLastItem",
                    typeof(bool),
                    typeof(SiCDataGridColumnHeader),
                    new FrameworkPropertyMetadata(false));
        #endregion

        #region Properties

        /// <summary>
        /// Gibt zurück oder setzt (internal) die vorherige Spalte.
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt zurück oder setzt (internal) die vorherige Spalte.")]
        public SiIDataGridColumn PreviousColumn
        {
          // The setter is internal, so the neighbour columns are assigned only by code in this
          // assembly.
          get { return (SiIDataGridColumn)GetValue(PreviousColumnProperty); }
          internal set { SetValue(PreviousColumnProperty, value); }
        }

        /// <summary>
        /// Gibt zurück oder setzt (internal) die nächste Spalte.
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt zurück oder setzt (internal) die nächste Spalte.")]
        public SiIDataGridColumn NextColumn
        {
          get { return (SiIDataGridColumn)GetValue(NextColumnProperty); }
          internal set { SetValue(NextColumnProperty, value); }
        }

        /// <summary>
        /// Gibt einen Wert zurück, der festlegt, ob diese Column die Erste in der Liste ist
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt einen Wert zurück, der festlegt, ob diese Column die Erste in der Liste ist")]
        public bool IsFirstItem
        {
          // When IsLastItem is true, HeaderGripper_PreviewMouseDoubleClick can block a
          // double-click resize.
          get { return (bool)GetValue(IsFirstItemProperty); }
          internal set { SetValue(IsFirstItemProperty, value); }
        }

        /// <summary>
        /// Gibt einen Wert zurück, der festlegt, ob diese Column die Letzte in der Liste ist
        /// </summary>
        [Category("Evvovik"), Browsable(true), Description("Gibt einen Wert zurück, der festlegt, ob diese Column die Letzte in der Liste ist")]
        public bool IsLastItem
        {
          get { return (bool)GetValue(IsLastItemProperty); }
          internal set { SetValue(IsLastItemProperty, value); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SiCDataGridColumnHeader class.
        /// </summary>
        public SiCDataGridColumnHeader()
        {
        }

        #endregion

        static SiCDataGridColumnHeader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCDataGridColumnHeader), new FrameworkPropertyMetadata(typeof(SiCDataGridColumnHeader)));
        }

        #region Methods

        /// <summary>
        /// Builds the visual tree for the column header when overridden in a derived class.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // If the part is missing or not an SiCThumb, double-click blocking is silently
            // skipped.
            _rightHeaderGripper = GetTemplateChild(TemplatePartNameRightHeaderGripper) as SiCThumb;
            if (_rightHeaderGripper != null)
            {
                // The handler is subscribed on every template application without unsubscribing
                // from a previous gripper first.
                _rightHeaderGripper.PreviewMouseDoubleClick += HeaderGripper_PreviewMouseDoubleClick;
            }
        }

        private void HeaderGripper_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The value is read through this header, so it arrives here by inheritance from the
            // grid; a non-bool value, including an unset one, never blocks.
            object preventDoubleClickValue = GetValue(SiCDataGrid.PreventDoubleClickOnLastColumnProperty);
            if (IsLastItem && preventDoubleClickValue is bool && (bool)preventDoubleClickValue)
            {
                // Marking the preview event handled stops the thumb from running its double-click
                // resize on the last column.
                e.Handled = true;
            }
        }

        #endregion
    }
}
