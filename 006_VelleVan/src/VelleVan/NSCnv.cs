/*
 * Builds managed Consts objects from pointers to native CAPI payloads, reading the native memory
 * without changing it. Each toCS overload takes one native record or list and returns a newly
 * created managed object, and the list overloads walk the first m_nCount entries of the native
 * array. Enums are cast by their integer value, native int flags become bools through a non-zero
 * test, and character buffers become strings. The message proxies pass in the pointer that GetData
 * returns.
 */
using System;
using System.Collections.Generic;

namespace VelleVan
{
  ////////////////////////////////////////////////////////////////////////////////
  /// <summary>
  /// Converts the native message payloads of the CAPI into their managed contracts.
  /// </summary>
  public static unsafe class NSCnv
  {
    public static Consts.SiSShowLiveImageParams toCS(SiSShowLiveImageParams* pData)
    {
      Consts.SiSShowLiveImageParams data = new Consts.SiSShowLiveImageParams();
      // The tri-state field is passed by address to Module1, which turns it into the nullable bool
      // stored in m_bShow.
      data.m_bShow = Module1.ConvertTriStateToNullableBool(&pData->m_tsShow);
      data.m_iMaxHeight = pData->m_iMaxHeight;
      data.m_iMaxWidth = pData->m_iMaxWidth;
      return data;
    }

    public static Consts.SiSDeviceInfo toCS(SiSDeviceInfo* pData)
    {
      Consts.SiSDeviceInfo data = new Consts.SiSDeviceInfo();
      data.uiSerialNumber = pData->uiSerialNumber;
      // new string(char*) copies characters up to the first null, so the native name buffer must
      // be null-terminated.
      data.sName = new string(pData->sName);
      // The cast keeps the raw integer, so a value with no matching enum member still converts
      // without an error.
      data.eDeviceType = (Consts.SiEDeviceType)pData->eDeviceType;
      return data;
    }

    public static List<Consts.SMarginToolInfo> toCS(MarginToolListNative* pList)
    {
      List<Consts.SMarginToolInfo> list = new List<Consts.SMarginToolInfo>();
      // A count of zero or less yields an empty list, and m_pTools must hold at least m_nCount
      // entries.
      for (int i = 0; i < pList->m_nCount; i++)
      {
        Consts.SMarginToolInfo tool = new Consts.SMarginToolInfo();
        tool.eMessage = (Consts.EWorkflowMessageMapLevel3Margin)pList->m_pTools[i].eMessage;
        // Any non-zero flag reads as true, so a native 1 and a native 255 both give bVisible =
        // true.
        tool.bVisible = pList->m_pTools[i].bVisible != 0;
        tool.bEnabled = pList->m_pTools[i].bEnabled != 0;
        list.Add(tool);
      }
      return list;
    }

    public static List<Consts.SToolInfo> toCS(SToolListMsgData* pList)
    {
      List<Consts.SToolInfo> list = new List<Consts.SToolInfo>();
      for (int i = 0; i < pList->m_nCount; i++)
      {
        Consts.SToolInfo tool = new Consts.SToolInfo();
        // Same shape as the margin list, except that the message is cast to the restoration enum.
        tool.eMessage = (Consts.EWorkflowMessageMapLevel3Restoration)pList->m_pTools[i].eMessage;
        tool.bVisible = pList->m_pTools[i].bVisible != 0;
        tool.bEnabled = pList->m_pTools[i].bEnabled != 0;
        list.Add(tool);
      }
      return list;
    }

    public static Consts.SiSNewMillInfoParams toCS(SiSNewMillInfoParams* pData)
    {
      Consts.SiSNewMillInfoParams data = new Consts.SiSNewMillInfoParams();
      data.eInfo = (Consts.ENewMillInfoType)pData->eInfo;
      data.sTitle = new string(pData->sTitle);
      data.sDetail = new string(pData->sDetail);
      data.uiButtons = pData->uiButtons;
      return data;
    }

    public static Consts.SiSNewMillUpdateProgressParams toCS(SiSNewMillUpdateProgressParams* pData)
    {
      Consts.SiSNewMillUpdateProgressParams data = new Consts.SiSNewMillUpdateProgressParams();
      data.uiSerialNumber = pData->uiSerialNumber;
      data.dProgress = pData->dProgress;
      data.dElapsedTime = pData->dElapsedTime;
      data.dTotalTime = pData->dTotalTime;
      return data;
    }

    public static List<Consts.SiSRestorationCreatedUpdateInfo> toCS(NativeBlock32BX* pList)
    {
      List<Consts.SiSRestorationCreatedUpdateInfo> list = new List<Consts.SiSRestorationCreatedUpdateInfo>();
      for (int i = 0; i < pList->m_nCount; i++)
      {
        // Taking the element's address lets its fields be read in place instead of copying the
        // struct.
        RestorationUpdateInfoNative* pInfo = &pList->m_pElements[i];
        Consts.SiSRestorationCreatedUpdateInfo info = new Consts.SiSRestorationCreatedUpdateInfo();
        info.sRestorationElementID = new string(pInfo->sRestorationElementID);
        // Visible, active and selected keep their native integer values as ETSCUBoolType instead
        // of being reduced to bool.
        info.eVisible = (Consts.ETSCUBoolType)pInfo->eVisible;
        info.eActive = (Consts.ETSCUBoolType)pInfo->eActive;
        info.eSelected = (Consts.ETSCUBoolType)pInfo->eSelected;
        list.Add(info);
      }
      return list;
    }

    public static Consts.SiSRestorationElementSelectionCtrlInitMsgData toCS(SiSRestorationElementSelectionCtrlInitMsgData* pData)
    {
      Consts.SiSRestorationElementSelectionCtrlInitMsgData data = new Consts.SiSRestorationElementSelectionCtrlInitMsgData();
      data.eMessageType = (Consts.ERestorationElementSelectionMessageType)pData->eMessageType;
      // The list exists even when m_nCount is 0, so subscribers get an empty list rather than
      // null.
      data.aElementList = new List<Consts.SiSRestorationElementSelectionInfo>();
      for (int i = 0; i < pData->m_nCount; i++)
      {
        Consts.SiSRestorationElementSelectionInfo info = new Consts.SiSRestorationElementSelectionInfo();
        // Only the sort index is copied from each native element.
        info.m_uiSortIndex = pData->m_pElements[i].m_uiSortIndex;
        data.aElementList.Add(info);
      }
      return data;
    }
  }
}
