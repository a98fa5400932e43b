/*
 * Keeps one shared step menu model and turns item messages into changes on it. OnStepMenuAction
 * adds, updates or clears entries, giving each added entry commands whose execution runs
 * scom_ExecuteCommand, which adjusts selection and then calls the DoOwnStepMenuItemFunction hook.
 * OnWorkIndicatorStatusChanged replaces the menu with a single work indicator entry on Start,
 * saving the prior entries in tempproxy, and puts them back on any later event other than Update.
 * Start and the restore share tempproxy, so they are meant to alternate.
 */
using SiCommonPortalController.StepMenu;
using SiCommonPortalInterface;

using FenraNo.StepMenu;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;

namespace SiCommonPortalController
{
  public static class SiCPortalStepMenuManager
  {
    // The WPF step menu model is created when the manager is first used, not when a method that
    // names the manager is compiled, so initializing a client for a host that handles
    // OnAddStepMenuItem does not create it.
    static SiCPortalStepMenuManager() { }

    /// <summary>
    /// Every entry that this class adds, looks up or clears lives in this one model's Items; it
    /// starts visible, with primary visibility on.
    /// </summary>
    public readonly static SiCPortalStepMenuModel StepMenuProxy = new SiCPortalStepMenuModel
    {
      IsVisible = true,
      IsPrimaryVisibility = true
    };

    /// <summary>
    /// Local OwnStepMenuItemFunction.
    /// </summary>
    public static Func<object, Task> DoOwnStepMenuItemFunction;

    /// <summary>
    /// Invoked after an Add or Update message whose type is Search, even when an Update finds no
    /// matching entry.
    /// </summary>
    public static Action ClearSearchText;

    /// <summary>
    /// The selection rule depends on IsSelectable: true clears every entry's selection and then
    /// selects the entry for this function; null selects that entry and leaves the others as they
    /// were; false changes no selection. For example, with entries A (selected) and B, executing
    /// B's command with true leaves only B selected, while null leaves both A and B selected.
    /// </summary>
    async static Task scom_ExecuteCommand(SiEPortalStepMenuItemFunction obj, bool? IsSelectable)
    {
      SiEPortalStepMenuItemFunction itemFunc = obj;

      if (IsSelectable != null && IsSelectable.Value)
        foreach (SiCStepMenuItemProxy<SiCommonPortalInterface.SiEPortalStepMenuItemFunction> item in SiCPortalStepMenuManager.StepMenuProxy.Items)
          item.IsSelected = false;

      // GetItem can give null when no entry has this function, as after a Clear; the hook below
      // still runs then.
      SiCStepMenuItemProxy<SiEPortalStepMenuItemFunction> cnt =
        SiCPortalStepMenuManager.StepMenuProxy.GetItem(itemFunc);

      if (cnt != null && !cnt.IsSelected)
      {
        if (IsSelectable != null)
        {
          if (IsSelectable.Value)
            cnt.IsSelected = true;
        }
        else
          cnt.IsSelected = true;
      }

      if (SiCPortalStepMenuManager.DoOwnStepMenuItemFunction != null)
        await SiCPortalStepMenuManager.DoOwnStepMenuItemFunction(obj);
    }

    /// <summary>
    /// Off the UI thread the clear is queued with BeginInvoke and this method returns before it
    /// runs; on the UI thread, or with no Application, it clears at once. Any exception is
    /// swallowed.
    /// </summary>
    public static void ClearProxyItems()
    {
      try
      {
        if (Application.Current != null &&
          !Application.Current.Dispatcher.CheckAccess())
          Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
          {
            SiCPortalStepMenuManager.StepMenuProxy.Items.Clear();
          }));
        else
          SiCPortalStepMenuManager.StepMenuProxy.Items.Clear();
      }
      catch { }
    }

    /// <summary>
    /// Dispatches on DoAction and matches entries by Type; a null flag leaves the entry's value as
    /// it is, so callers send only the fields they mean to set.
    /// </summary>
    public static void OnStepMenuAction(SiCPortalStepMenuItem Item)
    {
      SiEPortalStepMenuItemFunction itemFunc = Item.Type;

      switch (Item.DoAction)
      {
        case SiEPortalStepMenuItemAction.Add:
          {
            SiCStepMenuItemProxy<SiEPortalStepMenuItemFunction> cnt = new SiCStepMenuItemProxy<SiEPortalStepMenuItemFunction>(Item.Type, SiEPortalStepMenuItemFunction.Spaceholder);

            SiCPortalStepMenuCommand cmdClick = new SiCPortalStepMenuCommand { Type = Item.Type, IsSelectable = Item.IsSelectable };
            cmdClick.ExecuteAsyncCommand += scom_ExecuteCommand;

            // Only a boxed double sets NumData; an int or a string value leaves it untouched.
            if (Item.Data != null && Item.Data.GetType().Equals(typeof(double)))
              cnt.NumData = (double)Item.Data;

            // A non-empty Text wins over Data as the displayed value; with Text null or empty,
            // Data is shown as given.
            cnt.Data = string.IsNullOrEmpty(Item.Text) ? Item.Data : Item.Text;
            cnt.ConfirmCancelText = Item.CancelText;
            cnt.ConfirmOkText = Item.OkText;
            cnt.ImageOrBrush = Item.ImageBrush;
            cnt.Group = Item.Group;

            if (Item.IsStatebarVisible != null)
              cnt.IsStatebarVisible = Item.IsStatebarVisible.Value;

            if (Item.IsEnabled != null)
              cnt.IsEnabled = Item.IsEnabled.Value;

            if (Item.IsOptional != null)
              cnt.IsOptional = Item.IsOptional.Value;

            if (Item.IsSelected != null)
              cnt.IsSelected = Item.IsSelected.Value;

            if (Item.IsDone != null)
              cnt.IsDone = Item.IsDone.Value;

            if (Item.IsVisible != null)
              cnt.IsVisible = Item.IsVisible.Value;

            if (Item.IsConfirmVisible != null)
              cnt.IsConfirmVisible = Item.IsConfirmVisible.Value;

            if (Item.IsConfirmOkEnabled != null)
              cnt.IsConfirmOkEnabled = Item.IsConfirmOkEnabled.Value;

            if (Item.IsConfirmCancelEnabled != null)
              cnt.IsConfirmCancelEnabled = Item.IsConfirmCancelEnabled.Value;

            if (Item.OkCommand != null)
            {
              // OK and Cancel commands made on Add leave IsSelectable null, so executing them
              // selects their target function's entry without clearing the others.
              SiCPortalStepMenuCommand cmdOk = new SiCPortalStepMenuCommand { Type = (SiEPortalStepMenuItemFunction)Item.OkCommand };
              cmdOk.ExecuteAsyncCommand += scom_ExecuteCommand;
              cnt.OkCommand = cmdOk;
            }

            if (Item.CancelCommand != null)
            {
              SiCPortalStepMenuCommand cmdCancel = new SiCPortalStepMenuCommand { Type = (SiEPortalStepMenuItemFunction)Item.CancelCommand };
              cmdCancel.ExecuteAsyncCommand += scom_ExecuteCommand;
              cnt.CancelCommand = cmdCancel;
            }

            cnt.SelectedCommand = cmdClick;

            // Add does not check for an existing entry of the same Type, so repeating it appends
            // another entry.
            SiCPortalStepMenuManager.StepMenuProxy.Items.Add(cnt);

            if (Item.Type == SiEPortalStepMenuItemFunction.Search && ClearSearchText != null)
              ClearSearchText();
          }
          break;

        case SiEPortalStepMenuItemAction.Update:
          {
            SiCStepMenuItemProxy<SiEPortalStepMenuItemFunction> cnt =
              SiCPortalStepMenuManager.StepMenuProxy.GetItem(itemFunc);

            if (cnt != null)
            {
              // Update changes Data only through a non-empty Text; a non-double Data value is
              // ignored here, and Group and ImageBrush are set only on Add.
              if (!string.IsNullOrEmpty(Item.Text))
                cnt.Data = Item.Text;

              if (Item.Data != null && Item.Data.GetType().Equals(typeof(double)))
                cnt.NumData = (double)Item.Data;

              if (Item.IsStatebarVisible != null)
                cnt.IsStatebarVisible = Item.IsStatebarVisible.Value;

              if (Item.IsEnabled != null)
                cnt.IsEnabled = Item.IsEnabled.Value;

              if (Item.IsOptional != null)
                cnt.IsOptional = Item.IsOptional.Value;

              if (Item.IsSelected != null)
                cnt.IsSelected = Item.IsSelected.Value;

              if (Item.IsDone != null)
                cnt.IsDone = Item.IsDone.Value;

              if (Item.IsVisible != null)
                cnt.IsVisible = Item.IsVisible.Value;

              if (Item.IsConfirmVisible != null)
                cnt.IsConfirmVisible = Item.IsConfirmVisible.Value;

              if (Item.IsConfirmOkEnabled != null)
                cnt.IsConfirmOkEnabled = Item.IsConfirmOkEnabled.Value;

              if (Item.IsConfirmCancelEnabled != null)
                cnt.IsConfirmCancelEnabled = Item.IsConfirmCancelEnabled.Value;

              if (Item.OkCommand != null)
              {
                // Unlike on Add, replacement OK and Cancel commands carry the message's
                // IsSelectable into scom_ExecuteCommand.
                SiCPortalStepMenuCommand cmdOk = new SiCPortalStepMenuCommand { Type = (SiEPortalStepMenuItemFunction)Item.OkCommand, IsSelectable = Item.IsSelectable };
                cmdOk.ExecuteAsyncCommand += scom_ExecuteCommand;
                cnt.OkCommand = cmdOk;
              }

              if (Item.CancelCommand != null)
              {
                SiCPortalStepMenuCommand cmdCancel = new SiCPortalStepMenuCommand { Type = (SiEPortalStepMenuItemFunction)Item.CancelCommand, IsSelectable = Item.IsSelectable };
                cmdCancel.ExecuteAsyncCommand += scom_ExecuteCommand;
                cnt.CancelCommand = cmdCancel;
              }

            }

            if (Item.Type == SiEPortalStepMenuItemFunction.Search && ClearSearchText != null)
              ClearSearchText();
          }
          break;

        case SiEPortalStepMenuItemAction.Clear:
          {
            ClearProxyItems();
          }
          break;
        default: break;
      }
    }

    /// <summary>
    /// Snapshot of the menu entries taken on a work indicator Start and put back by ClearItems.
    /// </summary>
    static List<SiCStepMenuItemProxy<SiEPortalStepMenuItemFunction>> tempproxy = new List<SiCStepMenuItemProxy<SiEPortalStepMenuItemFunction>>();

    /// <summary>
    /// Empties the menu, indicator entry included, then re-adds the snapshot in its saved order,
    /// and empties the snapshot so that a later restore adds nothing twice.
    /// </summary>
    static void ClearItems()
    {
      OnStepMenuAction(new SiCPortalStepMenuItem { DoAction = SiEPortalStepMenuItemAction.Clear });

      for (int icount = 0; icount < tempproxy.Count; icount++)
        SiCPortalStepMenuManager.StepMenuProxy.Items.Add(tempproxy[icount]);

      tempproxy.Clear();
    }

    public static void OnWorkIndicatorStatusChanged(SiCPortalWorkIndicatorMsgData PortalWorkIndicatorMsgData)
    {
      try
      {
        if (PortalWorkIndicatorMsgData.eEvent == SiEPortalWorkIndicatorEvent.Start)
        {
          // A second Start before an ending event snapshots the menu as it then stands, which is
          // the indicator entry alone.
          tempproxy.Clear();

          for (int icount = 0; icount < SiCPortalStepMenuManager.StepMenuProxy.Items.Count; icount++)
            tempproxy.Add(SiCPortalStepMenuManager.StepMenuProxy.Items[icount]);

          // Used when the short description is exactly empty; a null description is passed on as
          // null.
          string DispatchData = "Waiting...";
          if (PortalWorkIndicatorMsgData.sDescShort != string.Empty)
            DispatchData = PortalWorkIndicatorMsgData.sDescShort;

          OnStepMenuAction(new SiCPortalStepMenuItem { DoAction = SiEPortalStepMenuItemAction.Clear });
          OnStepMenuAction(new SiCPortalStepMenuItem
          {
            DoAction = SiEPortalStepMenuItemAction.Add,
            Type = SiEPortalStepMenuItemFunction.WorkIndicator,
            IsStatebarVisible = false,
            Group = "0",
            IsSelectable = false,
            IsEnabled = true,
            IsSelected = false,
            IsDone = false,
            Data = DispatchData
          });

          // Blocks until the dispatcher reaches Background priority, so work queued at higher
          // priority, including rendering of the new indicator entry, runs before this returns.
          Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
            new ThreadStart(delegate
            {
            }));
        }

        else if (PortalWorkIndicatorMsgData.eEvent == SiEPortalWorkIndicatorEvent.Update)
        {
          OnStepMenuAction(new SiCPortalStepMenuItem
          {
            DoAction = SiEPortalStepMenuItemAction.Update,
            Type = SiEPortalStepMenuItemFunction.WorkIndicator,
            Data = PortalWorkIndicatorMsgData.sDescShort
          });
        }
        else
        {
          // Any event other than Start or Update restores the saved entries and empties the
          // snapshot, on the UI thread, so that the Clear is not queued behind the restored entries.
          if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(ClearItems));
          else
            ClearItems();
        }
      }
      catch { }
    }
  }
}
