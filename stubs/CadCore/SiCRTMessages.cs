// Stand-in for the native CAD core's message types (outside code that can't be had): plain
// unmanaged structs, each message starting with the SiCRTMessageBase header, payloads after it.
using System;
using System.Runtime.InteropServices;
using SiVControl;

namespace SiVControl
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct SiCRTMessageBase
    {
        public int m_nId;
        public int m_nSize;
        public int m_eElement;

        public int GetElement() { return m_eElement; }

        /// <summary>Copies the whole source message (its m_nSize bytes) over this one.</summary>
        public void CopyFrom(void* pSource)
        {
            int nSize = ((SiCRTMessageBase*)pSource)->m_nSize;
            fixed (SiCRTMessageBase* pThis = &this) Buffer.MemoryCopy(pSource, pThis, SiCRTMessageCore.MessageCapacity, nSize);
        }

        public void Post() { fixed (SiCRTMessageBase* pThis = &this) SiCRTMessageCore.Post(pThis, false); }
        public void Send() { fixed (SiCRTMessageBase* pThis = &this) SiCRTMessageCore.Post(pThis, true); }
    }
}

// Native enums of the stack messages.
public enum EWorkflowMessageMapLevel2StackCollect { }
public enum EWorkflowMessageMapLevel2StackDesign { }

// Payloads.
public struct SiSMessageGUIControlData { public int m_eTarget; public int m_eTargetKind; public uint m_uiTargetID; public int m_eMsgAction; }
public struct SiSMessageGUIInstrumentsChangeData { public int m_eTarget; public int m_eTargetKind; public uint m_uiTargetID; public int m_eMsgAction; }
public struct SiSDeviceChangeData { }
public struct SiSMessageGUIMarginJawData { }
public struct ToolInfoNative { public int eMessage; public byte bVisible; public byte bEnabled; }
public unsafe struct SMarginToolListMsgData { public int m_nCount; public ToolInfoNative* m_pTools; }
public unsafe struct MarginToolListNative { public int m_nCount; public ToolInfoNative* m_pTools; }
public unsafe struct SToolListMsgData { public int m_nCount; public ToolInfoNative* m_pTools; }
public struct SiSShowLiveImageParams { public SiCTristate m_tsShow; public int m_iMaxHeight; public int m_iMaxWidth; }
public unsafe struct SiSDeviceInfo { public uint uiSerialNumber; public fixed char sName[64]; public int eDeviceType; }
public unsafe struct SiSNewMillInfoParams { public int eInfo; public fixed char sTitle[64]; public fixed char sDetail[128]; public uint uiButtons; }
public struct SiSNewMillUpdateProgressParams { public uint uiSerialNumber; public double dProgress; public double dElapsedTime; public double dTotalTime; }
public unsafe struct SiSCAPIPatient { public fixed char m_sPatientID[64]; public fixed char m_sLastName[64]; public fixed char m_sFirstName[64]; }
public struct RestorationSelectionInfoNative { public ulong m_uiSortIndex; }
public unsafe struct SiSRestorationElementSelectionCtrlInitMsgData { public int eMessageType; public int m_nCount; public RestorationSelectionInfoNative* m_pElements; }
public unsafe struct RestorationUpdateInfoNative { public fixed char sRestorationElementID[64]; public int eVisible; public int eActive; public int eSelected; }
public unsafe struct SiSRestorationCreatedUpdateData { public int m_nCount; public RestorationUpdateInfoNative* m_pElements; }
public unsafe struct NativeBlock32BX { public int m_nCount; public RestorationUpdateInfoNative* m_pElements; }
public unsafe struct SiSSetValueMsgData { public int eDataObject; public uint uiDataTypes; public int iVal; public fixed char sVal[64]; public byte bVal; public SiCTristate tsVal; public double dVal; }
public struct SiSMessageGUIMenuReply { }

// Messages from the CAPI to the GUI.
public unsafe struct SiCRTMessageGUIControlLevel3 { public SiCRTMessageBase m_Header; public SiSMessageGUIControlData m_Data; public SiSMessageGUIControlData* GetData() { fixed (SiSMessageGUIControlData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUIInstrumentsChangeLevel3 { public SiCRTMessageBase m_Header; public SiSMessageGUIInstrumentsChangeData m_Data; public SiSMessageGUIInstrumentsChangeData* GetData() { fixed (SiSMessageGUIInstrumentsChangeData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUIDeviceChange { public SiCRTMessageBase m_Header; public SiSDeviceChangeData m_Data; public SiSDeviceChangeData* GetData() { fixed (SiSDeviceChangeData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUIMarginJawLevel2 { public SiCRTMessageBase m_Header; public SiSMessageGUIMarginJawData m_Data; public SiSMessageGUIMarginJawData* GetData() { fixed (SiSMessageGUIMarginJawData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUIMarginToolsLevel3 { public SiCRTMessageBase m_Header; public SMarginToolListMsgData m_Data; public SMarginToolListMsgData* GetData() { fixed (SMarginToolListMsgData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUICADToolsLevel3 { public SiCRTMessageBase m_Header; public SToolListMsgData m_Data; public SToolListMsgData* GetData() { fixed (SToolListMsgData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUICAIShowLiveImageLevel3 { public SiCRTMessageBase m_Header; public SiSShowLiveImageParams m_Data; public SiSShowLiveImageParams* GetData() { fixed (SiSShowLiveImageParams* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUICAMShowDeviceInfoLevel3 { public SiCRTMessageBase m_Header; public SiSDeviceInfo m_Data; public SiSDeviceInfo* GetData() { fixed (SiSDeviceInfo* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUINewMillShowMillInfoLevel3 { public SiCRTMessageBase m_Header; public SiSNewMillInfoParams m_Data; public SiSNewMillInfoParams* GetData() { fixed (SiSNewMillInfoParams* p = &m_Data) return p; } public void copyFrom(SiCRTMessageGUINewMillShowMillInfoLevel3* pSource) { this = *pSource; } }
public unsafe struct SiCRTMessageGUINewMillUpdateProgressLevel3 { public SiCRTMessageBase m_Header; public SiSNewMillUpdateProgressParams m_Data; public SiSNewMillUpdateProgressParams* GetData() { fixed (SiSNewMillUpdateProgressParams* p = &m_Data) return p; } public void copyFrom(SiCRTMessageGUINewMillUpdateProgressLevel3* pSource) { this = *pSource; } }
public unsafe struct SiCRTMessageGUIPatientShowDetailsLevel2 { public SiCRTMessageBase m_Header; public SiSCAPIPatient m_Patient; public SiSCAPIPatient* GetPatient() { fixed (SiSCAPIPatient* p = &m_Patient) return p; } }
public unsafe struct SiCRTMessageGUIRestorationCreatedInitLevel3 { public SiCRTMessageBase m_Header; public SiSRestorationElementSelectionCtrlInitMsgData m_Data; public SiSRestorationElementSelectionCtrlInitMsgData* GetData() { fixed (SiSRestorationElementSelectionCtrlInitMsgData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUIRestorationCreatedUpdateLevel3 { public SiCRTMessageBase m_Header; public SiSRestorationCreatedUpdateData m_Data; public SiSRestorationCreatedUpdateData* GetData() { fixed (SiSRestorationCreatedUpdateData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUICADSetValueLevel3 { public SiCRTMessageBase m_Header; public SiSSetValueMsgData m_Data; public SiSSetValueMsgData* GetData() { fixed (SiSSetValueMsgData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUICAISetValueLevel3 { public SiCRTMessageBase m_Header; public SiSSetValueMsgData m_Data; public SiSSetValueMsgData* GetData() { fixed (SiSSetValueMsgData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUICAMSetValueLevel3 { public SiCRTMessageBase m_Header; public SiSSetValueMsgData m_Data; public SiSSetValueMsgData* GetData() { fixed (SiSSetValueMsgData* p = &m_Data) return p; } }
public unsafe struct SiCRTMessageGUIStepMenuLevel2 { public SiCRTMessageBase m_Header; public SiSMessageGUIMenuReply* m_pReply; }

// Enable-window messages: the element sits in the header.
public struct SiCRTMessageGUIEnableWindowMarginLevel3 { public SiCRTMessageBase m_Header; public int eElement { get { return m_Header.m_eElement; } } }
public struct SiCRTMessageGUIEnableWindowRestorationLevel3 { public SiCRTMessageBase m_Header; public int eElement { get { return m_Header.m_eElement; } } }
public unsafe struct SiCRTMessageGUIEnableWindowStackCollectLevel2 { public SiCRTMessageBase m_Header; public EWorkflowMessageMapLevel2StackCollect* GetData() { fixed (int* p = &m_Header.m_eElement) return (EWorkflowMessageMapLevel2StackCollect*)p; } }
public unsafe struct SiCRTMessageGUIEnableWindowStackDesignLevel2 { public SiCRTMessageBase m_Header; public EWorkflowMessageMapLevel2StackDesign* GetData() { fixed (int* p = &m_Header.m_eElement) return (EWorkflowMessageMapLevel2StackDesign*)p; } }
