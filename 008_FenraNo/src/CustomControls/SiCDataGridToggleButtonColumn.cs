using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.ComponentModel;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Data;
using FenraNo.Converter;
using FenraNo.CustomControls.ServiceElement;

namespace FenraNo.CustomControls
{
   /// <summary>
   /// SiControls Datagridcolumn, die einen speziellen ToggleButton darstellt.
   /// </summary>
   public class SiCDataGridToggleButtonColumn : SiCDataGridActionColumn
   {
      #region New class members

      #region Properties

      #region StylePattern
      /// <summary>
      /// Identifiziert die <see cref="StylePattern"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register("StylePattern", typeof(SiEStylePatternToggleButton), typeof(SiCDataGridToggleButtonColumn), new FrameworkPropertyMetadata(SiEStylePatternToggleButton.Default));
      /// <summary>
      /// Gibt zurück oder setzt das visuelle Pattern welches dieser SiCButton annehmen soll.
      /// </summary>
      [Description("Gibt zurück oder setzt das visuelle Pattern welches dieser SiCButton annehmen soll.")]
      [Category("Evvovik")]
      [Browsable(true)]
      public SiEStylePatternToggleButton StylePattern { get { return (SiEStylePatternToggleButton)GetValue(StylePatternProperty); } set { SetValue(StylePatternProperty, value); } }
      #endregion

      #region IsCheckedBinding
      /// <summary>
      /// Name der Eigenschaft IsChecked.
      /// </summary>
      public const string PropIsChecked = "IsChecked";
      /// <summary>
      /// Name der Eigenschaft <see cref="IsCheckedBinding"/>.
      /// </summary>
      public const string PropIsCheckedBinding = "IsCheckedBinding";

      private BindingBase _isCheckedBinding;
      /// <summary>
      /// Die Eigenschaft IsChecked des/der zugrundeliegenden ToggleButtons wie intern verwendet. Mittels dieser Eigenschaft kann eine Kopie 
      /// eines existierenden Bindings zugewiesen werden oder auch ein neues Binding, das nur für IsChecked gelten soll.
      /// </summary>
      public virtual BindingBase IsCheckedBinding
      {
         // Holds the binding object itself rather than a dependency property value; each action
         // control generated afterwards applies it to the IsChecked of its own toggle button.
         get { return _isCheckedBinding; }
         set
         {
            // Reference comparison only, so assigning the same binding instance again raises no
            // change notification, while an equal but separate binding does.
            if (_isCheckedBinding != value)
            {
               BindingBase oldValue = _isCheckedBinding;
               _isCheckedBinding = value;
               // Notifies after the field is stored, so handlers that read IsCheckedBinding
               // already see the new binding.
               OnIsCheckedBindingChanged(oldValue, _isCheckedBinding);
            }
         }
      }
      #endregion

      #region CheckedContentGeometry
      /// <summary>
      /// Name der Eigenschaft <see cref="CheckedContentGeometry"/>.
      /// </summary>
      public const string PropCheckedContentGeometry = "CheckedContentGeometry";
      /// <summary>
      /// Identifiziert die <see cref="CheckedContentGeometry"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty CheckedContentGeometryProperty = DependencyProperty.Register(PropCheckedContentGeometry, typeof(Geometry), typeof(SiCDataGridToggleButtonColumn));
      /// <summary>
      /// Name der Eigenschaft <see cref="CheckedContentGeometryBinding"/>.
      /// </summary>
      public const string PropCheckedContentGeometryBinding = "CheckedContentGeometryBinding";

      private BindingBase _checkedContentGeometryBinding;
      /// <summary>
      /// Die Eigenschaft CheckedContentGeometry des/der zugrundeliegenden ToggleButtons wie intern verwendet. Mittels dieser Eigenschaft kann eine Kopie 
      /// eines existierenden Bindings zugewiesen werden oder auch ein neues Binding, das nur für Content gelten soll.
      /// </summary>
      public virtual BindingBase CheckedContentGeometryBinding
      {
         get { return _checkedContentGeometryBinding; }
         set
         {
            // Same rule as for IsCheckedBinding: only a different instance counts as a change.
            if (_checkedContentGeometryBinding != value)
            {
               BindingBase oldValue = _checkedContentGeometryBinding;
               _checkedContentGeometryBinding = value;
               OnCheckedContentGeometryBindingChanged(oldValue, _checkedContentGeometryBinding);
            }
         }
      }

      /// <summary>
      /// Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll.
      /// Diese Geometry wird nur angezeigt wenn die Property Content leer ist. Wird von CheckedContentGeometryBinding überschrieben.
      /// </summary>
      [Browsable(true)]
      [Category("Evvovik")]
      [Description("Gibt zurück oder setzt die Geometry, die als Flat-Optik dargestellt werden soll." +
         " Diese Geometry wird nur angezeigt wenn die Property Content leer ist. Wird von CheckedContentGeometryBinding überschrieben.")]
      public Geometry CheckedContentGeometry { get { return (Geometry)GetValue(CheckedContentGeometryProperty); } set { SetValue(CheckedContentGeometryProperty, value); } }
      #endregion
      #endregion

      #region Events
      #endregion

      #region Methods
      /// <summary>
      /// Erzeugt das Aktionselement.
      /// </summary>
      /// <returns>Aktionselement</returns>
      protected override FrameworkElement GenerateActionControl()
      {
         DockPanel panel = new DockPanel();
         if (IsVisibleBinding != null)
         {
            // Without an IsVisibleBinding the panel keeps its default visibility and is always
            // shown.
            SiCDataGridHelper.ApplyBinding(panel, UIElement.VisibilityProperty, IsVisibleBinding);
         }

         {  // Bind Height of control to DataGridRow.ActualHeight
            // The panel takes the height of the enclosing SiCDataGridRow (the first one found
            // going up the tree), so the separators run the full row height and not just the
            // height of the button.
            Binding heightBinding = new Binding(FrameworkElement.ActualHeightProperty.Name);
            heightBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(SiCDataGridRow), 1);
            SiCDataGridHelper.ApplyBinding(panel, FrameworkElement.HeightProperty, heightBinding);
         }

         // The left separator has no visibility binding and is always shown; only the right one
         // depends on HasAdditionalActionOnTheRight.
         SiCHighPerformanceSeparator separator = new SiCHighPerformanceSeparator();
         separator.CurrentOrientation = Orientation.Vertical;
         // Docked children must be added before the toggle button. The DockPanel fills the last
         // child into the remaining space, so the right separator has to get its dock slot first.
         separator.SetValue(DockPanel.DockProperty, Dock.Left);
         panel.Children.Add(separator);

         SiCHighPerformanceSeparator separator1 = new SiCHighPerformanceSeparator();
         if (HasAdditionalActionOnTheRightBinding != null)
            SiCDataGridHelper.ApplyBinding(separator1, UIElement.VisibilityProperty, HasAdditionalActionOnTheRightBinding);
         else
         {
            // Fallback when no per-row binding is set: the column-level
            // HasAdditionalActionOnTheRight value drives the separator through the inverting
            // converter, with Collapsed passed as the parameter.
            Binding hasAdditionalActionOnTheRightBinding = new Binding(SiCDataGridActionColumn.HasAdditionalActionOnTheRightProperty.Name);
            hasAdditionalActionOnTheRightBinding.Mode = BindingMode.OneWay;
            hasAdditionalActionOnTheRightBinding.Source = this;
            hasAdditionalActionOnTheRightBinding.Converter = new SiCUniversalVisibilityConverterExtension(VisibilityConverterMode.BoolToVisibilityInverter);
            hasAdditionalActionOnTheRightBinding.ConverterParameter = Visibility.Collapsed;
            SiCDataGridHelper.ApplyBinding(separator1, UIElement.VisibilityProperty, hasAdditionalActionOnTheRightBinding);
         }
         separator1.CurrentOrientation = Orientation.Vertical;
         separator1.SetValue(DockPanel.DockProperty, Dock.Right);
         panel.Children.Add(separator1);

         SiCToggleButton toggleButton = new SiCToggleButton();
         toggleButton.IsTabStop = false;
         // The toggle button is set up before any bindings are applied, so the bindings are not
         // overridden by these local values.
         toggleButton.CheckedContentAsContent = false;
         toggleButton.IsContentQuadratic = false;
         toggleButton.HorizontalAlignment = HorizontalAlignment.Stretch;
         // The cell already greys out disabled content; this flag keeps the button from dimming
         // itself a second time.
         toggleButton.SetValue(SiCFrameworkElementService.PreventVisualEnabledStackingProperty, true);
         if (CommandBinding != null)
         {
            SiCDataGridHelper.ApplyBinding(toggleButton, ToggleButton.CommandProperty, CommandBinding);
         }

         if (CommandParameterBinding != null)
         {
            SiCDataGridHelper.ApplyBinding(toggleButton, ToggleButton.CommandParameterProperty, CommandParameterBinding);
         }

         if (ContentGeometryBinding != null)
         {
            SiCDataGridHelper.ApplyBinding(toggleButton, SiCToggleButton.ContentGeometryProperty, ContentGeometryBinding);
         }
         else
         {
            // With no per-row binding, the column's own ContentGeometry value is mirrored onto
            // every generated button.
            SiCDataGridHelper.SyncColumnProperty(this, toggleButton, SiCToggleButton.ContentGeometryProperty, SiCDataGridActionColumn.ContentGeometryProperty);
         }

         if (CheckedContentGeometryBinding != null)
         {
            SiCDataGridHelper.ApplyBinding(toggleButton, SiCToggleButton.CheckedContentGeometryProperty, CheckedContentGeometryBinding);
         }
         else
         {
            SiCDataGridHelper.SyncColumnProperty(this, toggleButton, SiCToggleButton.CheckedContentGeometryProperty, CheckedContentGeometryProperty);
         }

         // With no IsCheckedBinding the button's checked state is not bound to anything and stays
         // local to this generated element.
         if (IsCheckedBinding != null)
         {
            SiCDataGridHelper.ApplyBinding(toggleButton, ToggleButton.IsCheckedProperty, IsCheckedBinding);
         }

         // The style pattern is always taken from the column and can't be bound per row.
         SiCDataGridHelper.SyncColumnProperty(this, toggleButton, SiCToggleButton.StylePatternProperty, StylePatternProperty);
         Binding FGBinding = new Binding(TextElement.ForegroundProperty.Name);
         FGBinding.Mode = BindingMode.OneWay;
         // The button follows the foreground of its DataGridCell, so selection and highlight
         // colours in the grid also apply to the icon.
         FGBinding.RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridCell), 1);
         SiCDataGridHelper.ApplyBinding(toggleButton, Control.ForegroundProperty, FGBinding);
         SiCToolTip toolTip = new SiCToolTip();
         toggleButton.ToolTip = toolTip;
         toggleButton.SetValue(DockPanel.DockProperty, Dock.Left);
         panel.Children.Add(toggleButton);

         SiCTextBlock textBlock = new SiCTextBlock();
         // The tooltip text takes its foreground from the toggle button, so it carries the same
         // cell colour.
         toolTip.Content = textBlock;
         FGBinding = new Binding(TextElement.ForegroundProperty.Name);
         FGBinding.Mode = BindingMode.OneWay;
         FGBinding.Source = toggleButton;
         SiCDataGridHelper.ApplyBinding(textBlock, TextBlock.ForegroundProperty, FGBinding);
         if (DescriptionBinding != null)
         {
            SiCDataGridHelper.ApplyBinding(textBlock, TextBlock.TextProperty, DescriptionBinding);
         }
         else
         {
            SiCDataGridHelper.SyncColumnProperty(this, textBlock, TextBlock.TextProperty, DescriptionProperty);
         }

         return panel;
      }

      /// <summary>
      /// Coerced den IsReadOnly-Wert der Spalte. Override to hook up your own coercion logic
      /// </summary>
      /// <param name="baseValue">der zu coercende Wert</param>
      /// <returns>neuer Wert</returns>
      protected override bool OnCoerceIsReadOnly(bool baseValue)
      {
         // Coercion reads the backing fields, so a binding change only takes effect once
         // IsReadOnly is coerced again. A one-way binding on IsChecked or CheckedContentGeometry
         // forces the column to read-only, whatever the base value is.
         if(SiCDataGridHelper.IsOneWay(_isCheckedBinding))
            return true;

		   if(SiCDataGridHelper.IsOneWay(_checkedContentGeometryBinding))
			   return true;

		   return base.OnCoerceIsReadOnly(baseValue);
      }

      /// <summary>
      /// Wird aufgerufen, wenn die Eigenschaft IsChecked eine Wertänderung unterzogen wurde.
      /// </summary>
      /// <param name="oldBinding">Der vorhandene Wert dieser Eigenschaft.</param>
      /// <param name="newBinding">Der neue Wert, der die alte Eigenschaft ersetzen soll.</param>
      protected virtual void OnIsCheckedBindingChanged(BindingBase oldBinding, BindingBase newBinding)
      {
         // Only raises the property name; already generated buttons keep their old binding until
         // the cell is generated again.
         NotifyPropertyChanged(PropIsCheckedBinding);
      }

      /// <summary>
      /// Wird aufgerufen, wenn die Eigenschaft CheckedContentGeometry eine Wertänderung unterzogen wurde.
      /// </summary>
      /// <param name="oldBinding">Der vorhandene Wert dieser Eigenschaft.</param>
      /// <param name="newBinding">Der neue Wert, der die alte Eigenschaft ersetzen soll.</param>
      protected virtual void OnCheckedContentGeometryBindingChanged(BindingBase oldBinding, BindingBase newBinding)
      {
         NotifyPropertyChanged(PropCheckedContentGeometryBinding);
      }
      #endregion

      #endregion
   }
}
