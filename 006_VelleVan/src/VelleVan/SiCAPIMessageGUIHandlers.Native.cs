/*
 * Two directions meet here. Going to the CAPI, each typed Post writes its enum argument as an int
 * into the native field m_eElement and then calls the untyped Post. Coming from the CAPI, getData
 * takes the payload pointer out of the native message, and messageToClr or a proxy copies it into
 * a Consts object. The proxies convert only while a delegate is registered and then call it with
 * the result. Failures inside a proxy go to the debug output and to OnError instead of
 * propagating.
 */
using System;
using System.Diagnostics;

namespace VelleVan
{
    // The halves of the CAPI -> CAPIC GUI handlers that read the native messages, and their typed
    // Post overloads (CAPIC GUI -> CAPI), which store the value in the handler's message and post it.

    public partial class SiCAPIMessageGUIEnableWindowAdministrationLevel2
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel2Administration eElement)
        {
            // The field has to be written before Post(), because Post hands over the message as it
            // is stored; for example, an enum member with value 3 is stored as 3.
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowCADLevel2
    {
        public unsafe void Post(Consts.EWorkflowMessageMapCAD eElement)
        {
            // Same order as the other overloads: store the CAD element, then post.
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowCAILevel2
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel2Acquisition eElement)
        {
            // The acquisition element overwrites whatever m_eElement held from an earlier post.
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowCAMLevel2
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel2Mill eElement)
        {
            // Stores the integer value of the mill element without checking it against the enum's
            // range.
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowMarginLevel3
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel3Margin eElement)
        {
            // Level 3 margin elements use the same m_eElement field as the level 2 windows.
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowRestorationLevel3
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel3Restoration eElement)
        {
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowStackCollectLevel2
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel2StackCollect eElement)
        {
            // Same store-then-post order for stack collect elements.
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }

        protected static unsafe EWorkflowMessageMapLevel2StackCollect* getData(SiCRTMessageGUIEnableWindowStackCollectLevel2* pMessage)
        {
            // Only returns the pointer; the element itself is read later by getMessageElement.
            return pMessage->GetData();
        }

        protected static unsafe EWorkflowMessageMapLevel2StackCollect getMessageElement(EWorkflowMessageMapLevel2StackCollect* pElement)
        {
            // Dereferences without a null check, so the pointer from getData must be valid.
            return *pElement;
        }
    }

    public partial class SiCAPIMessageGUIEnableWindowStackDesignLevel2
    {
        public unsafe void Post(Consts.EWorkflowMessageMapLevel2StackDesign eElement)
        {
            m_pMessage->m_eElement = (int)eElement;
            Post();
        }

        protected static unsafe EWorkflowMessageMapLevel2StackDesign* getData(SiCRTMessageGUIEnableWindowStackDesignLevel2* pMessage)
        {
            // Stack design mirrors stack collect: getData fetches the pointer and
            // getMessageElement copies out the value.
            return pMessage->GetData();
        }

        protected static unsafe EWorkflowMessageMapLevel2StackDesign getMessageElement(EWorkflowMessageMapLevel2StackDesign* pElement)
        {
            return *pElement;
        }
    }

    public unsafe partial class SiCAPIMessageGUIControlLevel3
    {
        protected static SiSMessageGUIControlData* getData(SiCRTMessageGUIControlLevel3* pMessage)
        {
            // Returns the control payload pointer for messageToClr to convert.
            return pMessage->GetData();
        }

        protected static Consts.SiSMessageGUIControlData messageToClr(SiSMessageGUIControlData* pData)
        {
            Consts.SiSMessageGUIControlData data = new Consts.SiSMessageGUIControlData();
            // Target, kind and ID are combined into one SiCControlKey, with target and kind cast
            // by their integer values.
            data.controlKey = new Consts.SiCControlKey((Consts.SiEControlTarget)pData->m_eTarget, (Consts.SiEControlTargetKind)pData->m_eTargetKind, pData->m_uiTargetID);
            data.eMsgAction = (Consts.SiEMessageAction)pData->m_eMsgAction;
            return data;
        }
    }

    public unsafe partial class SiCAPIMessageGUIInstrumentsChangeLevel3
    {
        protected static SiSMessageGUIInstrumentsChangeData* getData(SiCRTMessageGUIInstrumentsChangeLevel3* pMessage)
        {
            return pMessage->GetData();
        }

        protected static Consts.SiSMessageGUIInstrumentsChangeData messageToClr(SiSMessageGUIInstrumentsChangeData* pData)
        {
            Consts.SiSMessageGUIInstrumentsChangeData data = new Consts.SiSMessageGUIInstrumentsChangeData();
            // Same conversion as the control message, but into a SiCNewMillContextKey using the
            // new-mill enums.
            data.keyContext = new Consts.SiCNewMillContextKey((Consts.SiENewMillContextTarget)pData->m_eTarget, (Consts.SiENewMillContextTargetKind)pData->m_eTargetKind, pData->m_uiTargetID);
            data.eMsgAction = (Consts.SiEMessageAction)pData->m_eMsgAction;
            return data;
        }
    }

    public unsafe partial class SiCAPIMessageGUIDeviceChange
    {
        protected static SiSDeviceChangeData* getData(SiCRTMessageGUIDeviceChange* pMessage)
        {
            return pMessage->GetData();
        }

        protected static Consts.SiSDeviceChangeData messageToClr(SiSDeviceChangeData* pData)
        {
            return new Consts.SiSDeviceChangeData();
        }
    }

    public unsafe partial class SiCAPIMessageGUIMarginJawLevel2
    {
        protected static SiSMessageGUIMarginJawData* getData(SiCRTMessageGUIMarginJawLevel2* pMessage)
        {
            return pMessage->GetData();
        }

        protected static Consts.SiSMessageGUIMarginJawData messageToClr(SiSMessageGUIMarginJawData* pData)
        {
            return new Consts.SiSMessageGUIMarginJawData();
        }
    }

    public partial class SiCAPIMessageGUICADSetValueLevel3
    {
        protected virtual unsafe void proxy(SiCRTMessageGUICADSetValueLevel3* rMessage)
        {
            try
            {
                // Tested first, so no payload is converted while nobody is subscribed.
                if (GetDelegate() != null)
                {
                    // The CAD, CAI and CAM set-value proxies all read the same SiSSetValueMsgData
                    // layout; they differ in the managed type, the enum cast and, for CAI, two
                    // extra fields.
                    SiSSetValueMsgData* l_Message = rMessage->GetData();
                    Consts.SiSSetValueMsgData l_Data = new Consts.SiSSetValueMsgData();
                    l_Data.eDataObject = (Consts.EValueDataObject)l_Message->eDataObject;
                    l_Data.ValueData = new Consts.SiSValueData();
                    l_Data.ValueData.uiDataTypes = l_Message->uiDataTypes;
                    l_Data.ValueData.iVal = l_Message->iVal;
                    // new string copies up to the first null character of sVal.
                    l_Data.ValueData.sVal = new string(l_Message->sVal);
                    // A native flag with any non-zero value becomes true.
                    l_Data.ValueData.bVal = l_Message->bVal != 0;
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and handed to OnError but not rethrown, so the native
                // caller of the proxy returns normally.
                Debug.WriteLine(e);
                OnError(e);
            }
        }
    }

    public partial class SiCAPIMessageGUICAISetValueLevel3
    {
        protected virtual unsafe void proxy(SiCRTMessageGUICAISetValueLevel3* rMessage)
        {
            try
            {
                if (GetDelegate() != null)
                {
                    SiSSetValueMsgData* l_Message = rMessage->GetData();
                    Consts.SiSCAISetValueMsgData l_Data = new Consts.SiSCAISetValueMsgData();
                    l_Data.eDataObject = (Consts.ECAIValueDataObject)l_Message->eDataObject;
                    l_Data.ValueData = new Consts.SiSCAIValueData();
                    l_Data.ValueData.uiDataTypes = l_Message->uiDataTypes;
                    l_Data.ValueData.iVal = l_Message->iVal;
                    l_Data.ValueData.sVal = new string(l_Message->sVal);
                    l_Data.ValueData.bVal = l_Message->bVal != 0;
                    // The CAI payload also carries a tri-state, which is turned into a nullable
                    // bool by the same Module1 helper that NSCnv uses, and a double.
                    l_Data.ValueData.tsVal = Module1.ConvertTriStateToNullableBool(&l_Message->tsVal);
                    l_Data.ValueData.dVal = l_Message->dVal;
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                // Same handling as the CAD proxy: log it, report it, and go on.
                OnError(e);
            }
        }
    }

    public partial class SiCAPIMessageGUICAMSetValueLevel3
    {
        protected virtual unsafe void proxy(SiCRTMessageGUICAMSetValueLevel3* rMessage)
        {
            try
            {
                if (GetDelegate() != null)
                {
                    SiSSetValueMsgData* l_Message = rMessage->GetData();
                    Consts.SiSCAMSetValueMsgData l_Data = new Consts.SiSCAMSetValueMsgData();
                    // The data object is cast to the CAM enum; everything else matches the CAD
                    // conversion.
                    l_Data.eDataObject = (Consts.ECAMValueDataObject)l_Message->eDataObject;
                    l_Data.ValueData = new Consts.SiSCAMValueData();
                    l_Data.ValueData.uiDataTypes = l_Message->uiDataTypes;
                    l_Data.ValueData.iVal = l_Message->iVal;
                    l_Data.ValueData.sVal = new string(l_Message->sVal);
                    l_Data.ValueData.bVal = l_Message->bVal != 0;
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                OnError(e);
            }
        }
    }

    public partial class SiCAPIMessageGUICADToolsLevel3
    {
        protected virtual unsafe void proxy(SiCRTMessageGUICADToolsLevel3* rMessage)
        {
            try
            {
                if (GetDelegate() != null)
                {
                    Consts.SToolListMsgData l_Data = new Consts.SToolListMsgData();
                    // NSCnv.toCS builds a new list with a new SToolInfo for each native entry
                    // before the delegate runs.
                    l_Data.toolList = NSCnv.toCS(rMessage->GetData());
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                OnError(e);
            }
        }
    }

    public partial class SiCAPIMessageGUIRestorationCreatedInitLevel3
    {
        protected virtual unsafe void proxy(SiCRTMessageGUIRestorationCreatedInitLevel3* rMessage)
        {
            try
            {
                if (GetDelegate() != null)
                {
                    // The whole payload, including the element list, is converted by NSCnv before
                    // the delegate is called.
                    Consts.SiSRestorationElementSelectionCtrlInitMsgData l_Data = NSCnv.toCS(rMessage->GetData());
                    ((MsgDelegate)GetDelegate())(l_Data);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                // An exception from NSCnv or from a subscriber ends up here, so later subscribers
                // in the delegate chain do not run.
                OnError(e);
            }
        }
    }
}
