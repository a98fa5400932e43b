using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Xps.Serialization;
using System.Windows.Xps.Packaging;
using System.Windows.Documents.Serialization;
using System.IO.Packaging;
using System.Windows.Xps;
using System.IO;
using Microsoft.Win32;

namespace FenraNo.CustomControls
{
   /// <summary>
   /// Erstellt einen DocumentViewer, mit dem man spezielle XPS-Dokumente laden kann.
   /// </summary>
   public class SiCDocumentViewer: DocumentViewer
   {
      #region New class members

      #region Properties

      #region ToolBarBackground
      /// <summary>
      /// Identifiziert die <see cref="ToolBarBackground"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty ToolBarBackgroundProperty = DependencyProperty.Register("ToolBarBackground", typeof(Brush), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata((Brush)Brushes.Transparent));
      /// <summary>
      /// Gibt zurück oder setzt den Background der Toolbar.
      /// </summary>
      [Description("Gibt zurück oder setzt den Background der Toolbar.")]
      [Browsable(true),Category("Evvovik")]
      public Brush ToolBarBackground { get { return (Brush)GetValue(ToolBarBackgroundProperty); } set { SetValue(ToolBarBackgroundProperty, value); } }
      #endregion

      #region ShowToolBar
      /// <summary>
      /// Identifiziert die <see cref="ShowToolBar"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty ShowToolBarProperty = DependencyProperty.Register("ShowToolBar", typeof(bool), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(true));
      /// <summary>
      /// Gibt zurück oder setzt einen Wert, der festlegt ob die entsprechende ToolBar angezeigt werden soll. 
      /// Der Default ist True.
      /// </summary>
      [Description("Gibt zurück oder setzt einen Wert, der festlegt ob die entsprechende ToolBar angezeigt werden soll. Der Default ist True.")]
      [Browsable(true), Category("Evvovik")]
      public bool ShowToolBar { get { return (bool)GetValue(ShowToolBarProperty); } set { SetValue(ShowToolBarProperty, value); } }
      #endregion

      #region CurrentDocumentLoadBehavior
      /// <summary>
      /// Identifiziert die <see cref="CurrentDocumentLoadBehavior"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty CurrentDocumentLoadBehaviorProperty = DependencyProperty.Register("CurrentDocumentLoadBehavior", typeof(SiEDocumentLoadBehavior), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(SiEDocumentLoadBehavior.FitToPage));
      /// <summary>
      /// Gibt zurück oder setzt einen Zustand der angezeigt werden soll, wenn ein neues Dokument geladen wurde.
      /// Der Default ist SiEDocumentLoadBehavior.FitToPage.
      /// </summary>
      [Description("Gibt zurück oder setzt einen Zustand der angezeigt werden soll, wenn ein neues Dokument geladen wurde. Der Default ist SiEDocumentLoadBehavior.FitToPage.")]
      [Browsable(true), Category("Evvovik")]
      public SiEDocumentLoadBehavior CurrentDocumentLoadBehavior { get { return (SiEDocumentLoadBehavior)GetValue(CurrentDocumentLoadBehaviorProperty); } set { SetValue(CurrentDocumentLoadBehaviorProperty, value); } }
      #endregion

      #region Source
      /// <summary>
      /// Identifiziert die <see cref="Source"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Uri), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata((Uri)null, new PropertyChangedCallback(SourcePropertyChanged)));
      /// <summary>
      /// Gibt zurück oder setzt ein XPS-Dokument als Datei.
      /// </summary>
      [Description("Gibt zurück oder setzt ein XPS-Dokument als Datei.")]
      [Browsable(true), Category("Evvovik")]
      public Uri Source { get { return (Uri)GetValue(SourceProperty); } set { SetValue(SourceProperty, value); } }

      /// <summary>
      /// Das aktuell geöffnete XPS-Dokument, aus dem die Seiten geladen werden.
      /// </summary>
      private XpsDocument openXpsDocument;

      /// <summary>
      /// Jedesmal wenn sich der Wert der Eigenschaft Source ändert, wird der entsprechende Wert,
      /// anhand des geänderten Uri geladen.
      /// </summary>
      /// <param name="sender">Objekt, dessen Eigenschaft sich ändert.</param>
      /// <param name="args">Ereignisdaten, die im Zusammenhang mit diesem Ereignis vorliegen.</param>
      static void SourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
      {
         // A null Source, or a non-viewer sender, leaves the current Document as it is; clearing
         // Source does not clear the viewer.
         SiCDocumentViewer di = sender as SiCDocumentViewer;
         Uri newSource = args.NewValue as Uri;
         if (di != null && newSource != null)
         {
            // Opened read-only from the local path of an absolute URI, or from the string form of a
            // relative one. An invalid path or file throws here, inside the property-changed callback.
            XpsDocument doc = new XpsDocument(newSource.IsAbsoluteUri ? newSource.LocalPath : newSource.ToString(), FileAccess.Read);
            // SetCurrentValue keeps any binding on Document in place instead of replacing it with
            // a local value. It also triggers OnPropertyChanged, which applies the load behaviour.
            di.SetCurrentValue(DocumentViewerBase.DocumentProperty, doc.GetFixedDocumentSequence());
            // The package stays open while its pages are shown; the previously opened package is
            // closed once a new one has replaced it.
            XpsDocument previous = di.openXpsDocument;
            di.openXpsDocument = doc;
            if (previous != null)
            {
               previous.Close();
            }
         }
      }
      #endregion

      #region ToolTip Default Values
      /// <summary>
      /// Identifiziert die <see cref="PrintToolTipText"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty PrintToolTipTextProperty = DependencyProperty.Register("PrintToolTipText", typeof(string), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(ApplicationCommands.Print.Text));
      /// <summary>
      /// Gibt zurück oder setzt den Text für den Print-ToolTip. Der Default wird über das entsprechende Command geholt.
      /// </summary>
      [Description("Gibt zurück oder setzt den Text für den Print-ToolTip. Der Default wird über das entsprechende Command geholt.")]
      [Browsable(true), Category("Evvovik")]
      public string PrintToolTipText { get { return (string)GetValue(PrintToolTipTextProperty); } set { SetValue(PrintToolTipTextProperty, value); } }

      /// <summary>
      /// Identifiziert die <see cref="SaveToolTipText"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty SaveToolTipTextProperty = DependencyProperty.Register("SaveToolTipText", typeof(string), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(ApplicationCommands.Save.Text));
      /// <summary>
      /// Gibt zurück oder setzt den Text für den Save-ToolTip. Der Default wird über das entsprechende Command geholt.
      /// </summary>
      [Description("Gibt zurück oder setzt den Text für den Save-ToolTip. Der Default wird über das entsprechende Command geholt.")]
      [Browsable(true), Category("Evvovik")]
      public string SaveToolTipText { get { return (string)GetValue(SaveToolTipTextProperty); } set { SetValue(SaveToolTipTextProperty, value); } }

      /// <summary>
      /// Identifiziert die <see cref="IncreaseZoomToolTipText"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty IncreaseZoomToolTipTextProperty = DependencyProperty.Register("IncreaseZoomToolTipText", typeof(string), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(NavigationCommands.IncreaseZoom.Text));
      /// <summary>
      /// Gibt zurück oder setzt den Text für den IncreaseZoom-ToolTip. Der Default wird über das entsprechende Command geholt.
      /// </summary>
      [Description("Gibt zurück oder setzt den Text für den IncreaseZoom-ToolTip. Der Default wird über das entsprechende Command geholt.")]
      [Browsable(true), Category("Evvovik")]
      public string IncreaseZoomToolTipText { get { return (string)GetValue(IncreaseZoomToolTipTextProperty); } set { SetValue(IncreaseZoomToolTipTextProperty, value); } }

      /// <summary>
      /// Identifiziert die <see cref="DecreaseZoomToolTipText"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty DecreaseZoomToolTipTextProperty = DependencyProperty.Register("DecreaseZoomToolTipText", typeof(string), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(NavigationCommands.DecreaseZoom.Text));
      /// <summary>
      /// Gibt zurück oder setzt den Text für den DecreaseZoom-ToolTip. Der Default wird über das entsprechende Command geholt.
      /// </summary>
      [Description("Gibt zurück oder setzt den Text für den DecreaseZoom-ToolTip. Der Default wird über das entsprechende Command geholt.")]
      [Browsable(true), Category("Evvovik")]
      public string DecreaseZoomToolTipText { get { return (string)GetValue(DecreaseZoomToolTipTextProperty); } set { SetValue(DecreaseZoomToolTipTextProperty, value); } }

      /// <summary>
      /// Identifiziert die <see cref="FitToWidthToolTipText"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty FitToWidthToolTipTextProperty = DependencyProperty.Register("FitToWidthToolTipText", typeof(string), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(DocumentViewer.FitToWidthCommand.Text));
      /// <summary>
      /// Gibt zurück oder setzt den Text für den FitToWidth-ToolTip. Der Default wird über das entsprechende Command geholt.
      /// </summary>
      [Description("Gibt zurück oder setzt den Text für den FitToWidth-ToolTip. Der Default wird über das entsprechende Command geholt.")]
      [Browsable(true), Category("Evvovik")]
      public string FitToWidthToolTipText { get { return (string)GetValue(FitToWidthToolTipTextProperty); } set { SetValue(FitToWidthToolTipTextProperty, value); } }

      /// <summary>
      /// Identifiziert die <see cref="FitToMaxPagesAcrossToolTipText"/>-Abhängigkeitseigenschaft.
      /// </summary>      
      public static readonly DependencyProperty FitToMaxPagesAcrossToolTipTextProperty = DependencyProperty.Register("FitToMaxPagesAcrossToolTipText", typeof(string), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(DocumentViewer.FitToMaxPagesAcrossCommand.Text));
      /// <summary>
      /// Gibt zurück oder setzt den Text für den FitToMaxPagesAcrossCommand-ToolTip. Der Default wird über das entsprechende Command geholt.
      /// </summary>
      [Description("Gibt zurück oder setzt den Text für den FitToMaxPagesAcrossCommand-ToolTip. Der Default wird über das entsprechende Command geholt.")]
      [Browsable(true), Category("Evvovik")]
      public string FitToMaxPagesAcrossToolTipText { get { return (string)GetValue(FitToMaxPagesAcrossToolTipTextProperty); } set { SetValue(FitToMaxPagesAcrossToolTipTextProperty, value); } }
      #endregion

      #region AllowSave
      /// <summary>
      /// Identifiziert die <see cref="AllowSave"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty AllowSaveProperty = DependencyProperty.Register("AllowSave", typeof(bool), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata((bool)true));
      /// <summary>
      /// Gibt zurück oder setzt einen Wert, der festlegt ob der Save Button aktiv sein soll.
      /// Der Default ist True.
      /// </summary>
      [Description("Gibt zurück oder setzt einen Wert, der festlegt ob der Save Button aktiv sein soll. Der Default ist True.")]
      [Browsable(true), Category("Evvovik")]
      public bool AllowSave { get { return (bool)GetValue(AllowSaveProperty); } set { SetValue(AllowSaveProperty, value); } }
      #endregion

      #region AllowPrint
      /// <summary>
      /// Identifiziert die <see cref="AllowPrint"/>-Abhängigkeitseigenschaft.
      /// </summary>
      public static readonly DependencyProperty AllowPrintProperty = DependencyProperty.Register("AllowPrint", typeof(bool), typeof(SiCDocumentViewer), new FrameworkPropertyMetadata((bool)true));
      /// <summary>
      /// Gibt zurück oder setzt einen Wert, der festlegt ob der Print Button aktiv sein soll.
      /// Der Default ist True.
      /// </summary>
      [Description("Gibt zurück oder setzt einen Wert, der festlegt ob der Print Button aktiv sein soll. Der Default ist True.")]
      [Browsable(true), Category("Evvovik")]
      public bool AllowPrint { get { return (bool)GetValue(AllowPrintProperty); } set { SetValue(AllowPrintProperty, value); } }
      #endregion

      #endregion

      #region Methods
      #endregion

      #endregion
   
      #region static constructor
      static SiCDocumentViewer()
      {
         DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCDocumentViewer), new FrameworkPropertyMetadata(typeof(SiCDocumentViewer)));
         // Only Save is registered at class level here. The Print, IncreaseZoom and DecreaseZoom
         // branches in the handlers are reached only if those commands are routed through these
         // same handlers.
         CommandManager.RegisterClassCommandBinding(typeof(SiCDocumentViewer), new CommandBinding(ApplicationCommands.Save, CommandExecuted, CommandCanExecute));
      }
      #endregion

      #region private methods
      /// <summary>
      /// Ruft die OnCommandCanExecute-Methode auf.
      /// </summary>
      /// <param name="args">Ereignisdaten, die im Zusammenhang mit diesem Ereignis vorliegen</param>
      void CommandCanExecute(CanExecuteRoutedEventArgs args)
      {
         if (args.Command == NavigationCommands.IncreaseZoom)
         {
            // The zoom commands report CanExecute false, so the zoom buttons are disabled whenever
            // these handlers answer for them.
            args.CanExecute = false;
         }
         else if (args.Command == NavigationCommands.DecreaseZoom)
         {
            args.CanExecute = false;
         }
         else if (args.Command == ApplicationCommands.Save)
         {
            // With no document loaded, Save and Print are always disabled, whatever AllowSave or
            // AllowPrint say.
            args.CanExecute = this.Document == null ? false : AllowSave;
         }
         else if (args.Command == ApplicationCommands.Print)
         {
            args.CanExecute = this.Document == null ? false : AllowPrint;
         }
      }

      /// <summary>
      /// Ruft die OnCommandExecuted-Methode auf.
      /// </summary>
      /// <param name="args">Ereignisdaten, die im Zusammenhang mit diesem Ereignis vorliegen</param>
      private void CommandExecuted(ExecutedRoutedEventArgs args)
      {
         // Zoom commands are swallowed. Commands not listed here are left unhandled and fall
         // through to the default handling.
         if (args.Command == NavigationCommands.IncreaseZoom)
         {
            return;
         }
         else if (args.Command == NavigationCommands.DecreaseZoom)
         {
            return;
         }
         else if (args.Command == ApplicationCommands.Save)
         {
            Save();
         }
      }

       /// <summary>
      /// Speichert das Dokument als XPS-Datei
      /// </summary>
      private void Save()
      {
         string filter = ".xps";
         // For ".xps" this gives DefaultExt ".xps" and the filter ".XPS (*.xps) | *.xps".
         SaveFileDialog fileDialog = new SaveFileDialog() { DefaultExt = string.Format("{0}", filter), Filter = string.Format("{0} (*{1}) | *{1}", filter.ToUpper(), filter.ToLower()) };
         // A cancelled dialog or an empty file name writes nothing.
         if (fileDialog.ShowDialog() == true && !string.IsNullOrEmpty(fileDialog.FileName))
         {
            // FileMode.Create overwrites an existing file of the same name.
            Stream s = new FileStream(fileDialog.FileName, FileMode.Create);
            Package package = System.IO.Packaging.Package.Open(s, FileMode.Create);
            XpsDocument xpsDoc = new XpsDocument(package, CompressionOption.Normal);
            DocumentPaginator paginator = this.Document.DocumentPaginator;
            // Forces pagination to finish before serialization, so that every page gets written.
            paginator.ComputePageCount();
            XpsSerializationManager xpsSerializationManager = new XpsSerializationManager(new XpsPackagingPolicy(xpsDoc), false);
            xpsSerializationManager.SaveAsXaml(this.Document.DocumentPaginator);
            // Closing order matters: the XPS document, then the package, then the stream. Each
            // layer flushes into the one below it, so closing in a different order can leave the
            // file incomplete.
            xpsDoc.Close();
            package.Close();
            s.Close();
         }
      }
      #endregion

      #region virtual methods
      /// <summary>
      /// Überschrieben OnPropertyChanged. Abhängig davon was man im CurrentDocumentLoadBehavior-Property eingestellt hat,
      /// wird mit der entsprechenden Einstellung das Dokument geladen.
      /// </summary>
      /// <param name="e">Ereignisdaten, die im Zusammenhang mit diesem Ereignis vorliegen</param>
      protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
      {
         // The base class handles the change first, so the new Document is in place before the fit
         // command runs.
         base.OnPropertyChanged(e);
         if (e.Property == DocumentViewer.DocumentProperty)
         {
            // Setting Document to null leaves the zoom untouched.
            if (this.Document != null)
            {
               switch (CurrentDocumentLoadBehavior)
               {
                  case SiEDocumentLoadBehavior.FitToPage:
                     // FitToPage is carried out as "fit one page across", so a whole page is
                     // visible after loading.
                     OnFitToMaxPagesAcrossCommand(1);
                     break;
                  case SiEDocumentLoadBehavior.FitToWidth:
                     OnFitToWidthCommand();
                     // Any other load behaviour value leaves the zoom as it was.
                     break;
               }
            }
         }
      }
      #endregion

      #region implicit callbacks
      private static void CommandCanExecute(object sender, CanExecuteRoutedEventArgs args)
      {
         // Class command handlers receive the element as sender. Anything that is not an
         // SiCDocumentViewer is ignored, and CanExecute then stays at its default.
         SiCDocumentViewer viewer = sender as SiCDocumentViewer;

         if (viewer != null)
         {
            viewer.CommandCanExecute(args);
         }
      }

      private static void CommandExecuted(object sender, ExecutedRoutedEventArgs args)
      {
         SiCDocumentViewer viewer = sender as SiCDocumentViewer;

         if (viewer != null)
         {
            viewer.CommandExecuted(args);
         }
      }
      #endregion
   }
}
