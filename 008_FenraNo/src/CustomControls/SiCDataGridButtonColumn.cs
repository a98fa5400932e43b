/*
 * Builds the cell content for a data grid column whose cells each show one command button.
 * GenerateActionControl, which the base column calls for both display and editing, creates a fresh
 * DockPanel per call holding a left separator, a right separator and a SiCButton. Each element
 * takes its values either from the column's per-cell BindingBase properties or, when those are
 * null, from the column's own dependency properties. The panel attaches its mouse handlers on
 * Loaded and detaches them on Unloaded, so clicks beside the button are swallowed and do not
 * select the row.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Class that represents a SiCDataGrid-ButtonColumns.
    /// </summary>
    public class SiCDataGridButtonColumn : SiCDataGridActionColumn
    {
        #region Fields

        /// <summary>
        /// Identifies the StylePattern dependency property.
        /// </summary>
        public static readonly DependencyProperty StylePatternProperty =
          DependencyProperty.Register("StylePattern", 
          typeof(SiEStylePatternButton), 
          typeof(SiCDataGridButtonColumn), 
          new FrameworkPropertyMetadata(SiEStylePatternButton.Default));

        #endregion

        #region Properties

        /// <summary>
        /// Gibt zurück oder setzt das visuelle Pattern welches dieser SiCButton annehmen soll.
        /// </summary>
        [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser SiCButton annehmen soll."), Browsable(true), Category("Evvovik")]
        public SiEStylePatternButton StylePattern
        {
          // Defaults to SiEStylePatternButton.Default; SyncColumnProperty in GenerateActionControl
          // passes the value to every generated button.
          get { return (SiEStylePatternButton)GetValue(StylePatternProperty); }
          set { SetValue(StylePatternProperty, value); }
        }
        #endregion

        #region Methods

        #region GenerateActionControl

        /// <summary>
        /// Creates a new editing action control.
        /// </summary>
        /// <returns>A new action control.</returns>
        protected override FrameworkElement GenerateActionControl()
        {
            // container
            DockPanel newDockPanelPanel = new DockPanel();
            // Mouse handlers are not attached here but on Loaded, so a panel that is unloaded and
            // loaded again has its handlers removed and then added back, never twice.
            newDockPanelPanel.Loaded += new RoutedEventHandler(newDockPanelPanel_Loaded);
            newDockPanelPanel.Unloaded += new RoutedEventHandler(newDockPanelPanel_Unloaded);

            // visibility
            if (IsVisibleBinding != null)
            {
                // Without an IsVisibleBinding the panel keeps its default visibility; this binding
                // is evaluated against each cell, not against the column.
                SiCDataGridHelper.ApplyBinding(newDockPanelPanel, UIElement.VisibilityProperty, IsVisibleBinding);
            }

            //Height (ActualHeight of DataGridRow)
            Binding heightBinding = new Binding("ActualHeight");
            // Stretches the panel to the full row height so the button and separators fill the
            // cell vertically, even when the row is taller than the cell content.
            heightBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(SiCDataGridRow), 1);
            SiCDataGridHelper.ApplyBinding(newDockPanelPanel, FrameworkElement.HeightProperty, heightBinding);

            // left separator
            SiCHighPerformanceSeparator leftSeparatorRectangle = new SiCHighPerformanceSeparator();
            leftSeparatorRectangle.CurrentOrientation = Orientation.Vertical;
            leftSeparatorRectangle.SetValue(DockPanel.DockProperty, Dock.Left);
            newDockPanelPanel.Children.Add(leftSeparatorRectangle);

            // right separator
            SiCHighPerformanceSeparator rightSeparatorRectangle = new SiCHighPerformanceSeparator();

            // A per-cell binding, when set, takes precedence; otherwise the separator follows the
            // column-wide HasAdditionalActionOnTheRight value.
            if (HasAdditionalActionOnTheRightBinding != null)
            {
                SiCDataGridHelper.ApplyBinding(rightSeparatorRectangle, UIElement.VisibilityProperty, HasAdditionalActionOnTheRightBinding);
            }
            else
            {
                // Uses the column itself as the binding source, so changing
                // HasAdditionalActionOnTheRight updates the right separator in every generated
                // cell.
                Binding hasAdditionalActionOnTheRightBinding = new Binding(HasAdditionalActionOnTheRightProperty.Name);
                hasAdditionalActionOnTheRightBinding.Mode = BindingMode.OneWay;
                hasAdditionalActionOnTheRightBinding.Source = this;
                // How true and false map to Visibility is decided by this converter's inverter
                // mode together with the Collapsed parameter below.
                hasAdditionalActionOnTheRightBinding.Converter =
                        new FenraNo.Converter.SiCUniversalVisibilityConverterExtension(
                             FenraNo.Converter.VisibilityConverterMode.BoolToVisibilityInverter);
                hasAdditionalActionOnTheRightBinding.ConverterParameter = Visibility.Collapsed;
                SiCDataGridHelper.ApplyBinding(rightSeparatorRectangle, UIElement.VisibilityProperty,
                                               hasAdditionalActionOnTheRightBinding);
            }

            rightSeparatorRectangle.CurrentOrientation = Orientation.Vertical;
            rightSeparatorRectangle.SetValue(DockPanel.DockProperty, Dock.Right);
            // The separator is added before the button so the button, as the last DockPanel child,
            // fills the space left between both separators.
            newDockPanelPanel.Children.Add(rightSeparatorRectangle);

            // button
            SiCButton newButtonButton = new SiCButton();
            // Keeps Tab navigation from stopping on the button inside each cell.
            newButtonButton.IsTabStop = false;
            newButtonButton.IsContentQuadratic = false;
            newButtonButton.HorizontalAlignment = HorizontalAlignment.Stretch;
            newButtonButton.VerticalAlignment = VerticalAlignment.Stretch;
            newButtonButton.SetValue(ServiceElement.SiCFrameworkElementService.PreventVisualEnabledStackingProperty, true);

            // command
            if (CommandBinding != null)
            {
                // Without a CommandBinding the button has no command and a click does nothing.
                SiCDataGridHelper.ApplyBinding(newButtonButton, ButtonBase.CommandProperty, CommandBinding);
            }

            // command parameter
            if (CommandParameterBinding != null)
            {
                SiCDataGridHelper.ApplyBinding(newButtonButton, ButtonBase.CommandParameterProperty,
                                               CommandParameterBinding);
            }

            // geometry
             if (ContentGeometryBinding != null)
              {
                // The per-cell geometry binding wins over the column's ContentGeometry; the else
                // branch copies the column value instead.
                SiCDataGridHelper.ApplyBinding(newButtonButton, SiCButton.ContentGeometryProperty, ContentGeometryBinding);
              }
             else
             {
                SiCDataGridHelper.SyncColumnProperty(this, newButtonButton, SiCButton.ContentGeometryProperty, ContentGeometryProperty);
             }

             SiCDataGridHelper.SyncColumnProperty(this, newButtonButton, SiCButton.StylePatternProperty, StylePatternProperty);

            // foreground
            Binding buttonForegroundBinding = new Binding(TextElement.ForegroundProperty.Name);
            // Mirrors the Foreground of the enclosing DataGridCell, so the button follows the
            // cell's colour in states such as selection.
            buttonForegroundBinding.Mode = BindingMode.OneWay;
            buttonForegroundBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridCell), 1);
            SiCDataGridHelper.ApplyBinding(newButtonButton, Control.ForegroundProperty, buttonForegroundBinding);

            // tooltip
            SiCToolTip buttonToolTip = new SiCToolTip();
            newButtonButton.ToolTip = buttonToolTip;
            newButtonButton.SetValue(DockPanel.DockProperty, Dock.Left);
            // Docked left, but as the last child it takes the remaining width because DockPanel
            // fills its last child by default.
            newDockPanelPanel.Children.Add(newButtonButton);

            // description // ToolTip
            SiCTextBlock newDescriptionTextBlock = new SiCTextBlock();
            buttonToolTip.Content = newDescriptionTextBlock;

            // foreground
            buttonForegroundBinding = new Binding(TextElement.ForegroundProperty.Name);
            buttonForegroundBinding.Mode = BindingMode.OneWay;
            // The tooltip text takes the button's foreground, which itself comes from the cell.
            buttonForegroundBinding.Source = newButtonButton;
            SiCDataGridHelper.ApplyBinding(newDescriptionTextBlock, TextBlock.ForegroundProperty, buttonForegroundBinding);

            // Same precedence as for the geometry: DescriptionBinding, when set, replaces the
            // column's Description.
            if (DescriptionBinding != null)
            {
                SiCDataGridHelper.ApplyBinding(newDescriptionTextBlock, TextBlock.TextProperty, DescriptionBinding);
            }
            else
            {
               SiCDataGridHelper.SyncColumnProperty(this,newDescriptionTextBlock, TextBlock.TextProperty, DescriptionProperty);
            }

            return newDockPanelPanel;
        }

        void newDockPanelPanel_Unloaded(object sender, RoutedEventArgs e)
        {
            DockPanel panel = sender as DockPanel;
            if (panel != null)
            {
                panel.PreviewMouseLeftButtonDown -= newDockPanelPanel_PreviewMouseLeftButtonDown;
                // Both handlers are removed here so that a Loaded after this Unloaded adds exactly
                // one subscription of each.
                panel.MouseLeftButtonDown -= newDockPanelPanel_PreviewMouseLeftButtonDown;
            }
        }

        void newDockPanelPanel_Loaded(object sender, RoutedEventArgs e)
        {
            DockPanel panel = sender as DockPanel;
            if (panel != null)
            {
                panel.PreviewMouseLeftButtonDown += newDockPanelPanel_PreviewMouseLeftButtonDown;
                // The bubbling MouseLeftButtonDown subscription also uses the same handler, so a
                // click that reaches the panel without passing the preview route is still caught.
                panel.MouseLeftButtonDown += newDockPanelPanel_PreviewMouseLeftButtonDown;
            }
        }
        /// <summary>
        /// Example: a click on a separator has the separator as e.Source, so it is marked handled;
        /// a click on the button has the SiCButton as source and passes on unchanged.
        /// </summary>
        void newDockPanelPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // if the user did not directly clicks on the button do not allow the selection of the row.
            if (!(e.Source is SiCButton))
            {
                e.Handled = true;
            }
        }
        #endregion

        #endregion
    }
}
