// The release halves of the partial native-record owners: each frees its record once, in the
// way the complete owners in the same source file do, and clears toPtr.

namespace msclr.interop
{
    // ConstWrapper.cs
    internal partial class ZnNativeOwner
    {
        /// <summary>
        /// Frees the NativeBlock32B record held in toPtr through NativeMethods.Delete. toPtr is
        /// read into a local first, so the null test and the delete act on the same value.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32B* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                // Clearing after the delete turns a second call into a no-op: the first call frees
                // and nulls, and the next one finds null and skips the delete, so the record is
                // never deleted twice.
                toPtr = null;
            }
        }
    }

    internal partial class VkNativeOwner
    {
        /// <summary>
        /// Same read, test, delete and clear order for a NativeBlock32C record; an owner whose
        /// toPtr is already null is left unchanged.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32C* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class VqNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32D record, and deletes nothing unless toPtr holds a pointer.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32D* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class ZqNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32F record through NativeMethods.Delete, the same deleter the owners
        /// above use.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32F* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class GqNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32BY record; the local keeps the pointer for the delete while toPtr
        /// is reset afterwards.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32BY* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class GrNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32J record; after the call toPtr is null whether or not anything was
        /// freed.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32J* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class XoNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32I record. Calling it twice in a row deletes only once.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32I* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class ConfigInfoOwner
    {
        /// <summary>
        /// Frees the SiSConfigInfo record through NativeMethods.Delete and leaves toPtr null.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSConfigInfo* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class YmNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32W record by the same pattern; a null toPtr skips the delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32W* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class RangeInfoOwner
    {
        /// <summary>
        /// Frees the SiSRangeInfo record; toPtr is reset only after the delete has returned.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSRangeInfo* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class UzNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32BV record with NativeMethods.Delete, one delete per non-null
        /// pointer.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32BV* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class WxNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32Z record; a repeated call finds toPtr null and does nothing.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32Z* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class DesignModeInfoOwner
    {
        /// <summary>
        /// Frees the SiSDesignModeInfo record and clears toPtr after the delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSDesignModeInfo* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class XuNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32AD record by the same read, test, delete and clear order.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32AD* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    internal partial class WkNativeOwner
    {
        /// <summary>
        /// Frees a NativeBlock32AG record; this is the last owner here that uses
        /// NativeMethods.Delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32AG* target = toPtr;
            if (target != null)
            {
                NativeMethods.Delete(target);
                toPtr = null;
            }
        }
    }

    // InteropMarshalers.cs
    internal partial class RestorationCreateDataMarshaler
    {
        /// <summary>
        /// The marshalers from here through RestorationElementInitMarshaler free their target
        /// through NativeHeap.Delete instead; the order of steps does not change. This one frees an
        /// SRestorationCreateData record.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SRestorationCreateData* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class ValueDataMarshaler
    {
        /// <summary>
        /// Frees the SiSValueData target once; a null toPtr skips the delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSValueData* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class ToolListMarshaler
    {
        /// <summary>
        /// Frees the ToolListNative target and clears toPtr, so a repeat call deletes nothing.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            ToolListNative* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class CaiValueDataMarshaler
    {
        /// <summary>
        /// Frees the SiSCAIValueData target through NativeHeap.Delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSCAIValueData* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class CamValueDataMarshaler
    {
        /// <summary>
        /// Frees the SiSCAMValueData target; toPtr is reset only after the delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSCAMValueData* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class MarginToolListMarshaler
    {
        /// <summary>
        /// Frees the MarginToolListNative target; a second call sees null and returns.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            MarginToolListNative* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class NewMillInfoResponseMarshaler
    {
        /// <summary>
        /// Frees the SiSNewMillInfoResponse target with NativeHeap.Delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            SiSNewMillInfoResponse* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    internal partial class RestorationElementInitMarshaler
    {
        /// <summary>
        /// Frees a NativeBlock32BZ target; this is the last marshaler here that uses
        /// NativeHeap.Delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            NativeBlock32BZ* pTarget = toPtr;
            if (pTarget != null)
            {
                NativeHeap.Delete(pTarget);
                toPtr = null;
            }
        }
    }

    // PortalComFileInfoHandle.cs
    internal partial class PortalComFileInfoHandle
    {
        /// <summary>
        /// The handles from here on free through Module1.delete. The method is named ReleaseNative
        /// but follows the same read, test, delete and clear order; this one frees an
        /// SiSPortalComFileInfo record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSPortalComFileInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // PortalComProductInfoHandle.cs
    internal partial class PortalComProductInfoHandle
    {
        /// <summary>
        /// Frees the SiSPortalComProductInfo record once and leaves toPtr null.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSPortalComProductInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // PortalComRestorationElementHandle.cs
    internal partial class PortalComRestorationElementHandle
    {
        /// <summary>
        /// Frees the SiSPortalComRestorationElement record; a null toPtr skips the delete.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSPortalComRestorationElement* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // PortalComShadeInfoHandle.cs
    internal partial class PortalComShadeInfoHandle
    {
        /// <summary>
        /// Frees the SiSPortalComShadeInfo record through Module1.delete, then clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSPortalComShadeInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // SInc21_Release_v10.1.3.541_449_9_of_50.cs
    internal partial class NativeAarHandle
    {
        /// <summary>
        /// These handles name the method Release and the local delete_me, but the steps are the
        /// same; this one frees a NativeBlock32CU record through Module1.delete.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32CU* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeAehHandle
    {
        /// <summary>
        /// Frees a NativeBlock32AS record; a repeated call deletes nothing.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32AS* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeAdgHandle
    {
        /// <summary>
        /// Frees a NativeBlock32CJ record and resets toPtr after the delete.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32CJ* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeAdjHandle
    {
        /// <summary>
        /// Frees a NativeBlock32CK record once per non-null pointer.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32CK* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class MultiblockAdapterItemInfoHandle
    {
        /// <summary>
        /// Frees the SiSMultiblockAdapterItemInfo record and leaves toPtr null.
        /// </summary>
        private unsafe void Release()
        {
            SiSMultiblockAdapterItemInfo* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeAdmHandle
    {
        /// <summary>
        /// Frees a NativeBlock32BJ record; a null toPtr skips the delete.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32BJ* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class ImplantConnectionTypeInfoHandle
    {
        /// <summary>
        /// Frees the SiSImplantConnectionTypeInfo record through Module1.delete.
        /// </summary>
        private unsafe void Release()
        {
            SiSImplantConnectionTypeInfo* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeAdpHandle
    {
        /// <summary>
        /// Frees a NativeBlock32AM record; toPtr is cleared only after the delete.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32AM* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeWzHandle
    {
        /// <summary>
        /// Frees the NativeWz record by the same pattern.
        /// </summary>
        private unsafe void Release()
        {
            NativeWz* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeAekHandle
    {
        /// <summary>
        /// Frees a NativeBlock32CI record; a second call finds null and returns.
        /// </summary>
        private unsafe void Release()
        {
            NativeBlock32CI* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class SelectionListKeyHandle
    {
        /// <summary>
        /// Frees the SiCSelectionListKey record and resets toPtr.
        /// </summary>
        private unsafe void Release()
        {
            SiCSelectionListKey* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class MenuKeyHandle
    {
        /// <summary>
        /// Frees the SiCMenuKey record once; later calls do nothing.
        /// </summary>
        private unsafe void Release()
        {
            SiCMenuKey* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class AddDeviceInfoResponseHandle
    {
        /// <summary>
        /// Frees the SiSAddDeviceInfoResponse record through Module1.delete.
        /// </summary>
        private unsafe void Release()
        {
            SiSAddDeviceInfoResponse* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class MessageWFAMenuSelectedDataHandle
    {
        /// <summary>
        /// Frees the SiSMessageWFAMenuSelectedData record and clears toPtr after the delete.
        /// </summary>
        private unsafe void Release()
        {
            SiSMessageWFAMenuSelectedData* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    internal partial class NativeBzyHandle
    {
        /// <summary>
        /// Frees the NativeBzy record; a null toPtr skips the delete.
        /// </summary>
        private unsafe void Release()
        {
            NativeBzy* delete_me = toPtr;
            if (delete_me != null)
            {
                Module1.delete(delete_me);
                toPtr = null;
            }
        }
    }

    // SelectionListKeyHandle2.cs
    internal partial class SelectionListKeyHandle2
    {
        /// <summary>
        /// Frees the SiCNewMillSelectionListKey record through Module1.delete, then nulls toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiCNewMillSelectionListKey* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // UsedBurHandle.cs
    internal partial class UsedBurHandle
    {
        /// <summary>
        /// Frees the SiSNewMillUsedBur record once per non-null pointer.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSNewMillUsedBur* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // msclrWrappers.cs
    internal partial class NativeControlKeyMarshaler
    {
        /// <summary>
        /// Marshaler cleanup calls NativeMemory.Destroy and then NativeMemory.Delete on the
        /// SiCControlKey target, and clears toPtr only after both, so a repeated call does neither.
        /// </summary>
        private unsafe void marshaller_context_destructor()
        {
            SiCControlKey* toVar = toPtr;
            if (toVar != null)
            {
                // Destroy runs while the memory is still held, and Delete follows on the same
                // pointer.
                NativeMemory.Destroy(toVar);
                NativeMemory.Delete(toVar);
                toPtr = null;
            }
        }
    }

    internal partial class NativeDeviceChangeDataMarshaler
    {
        /// <summary>
        /// Same Destroy-then-Delete order for the SiSDeviceChangeData target.
        /// </summary>
        private unsafe void marshaller_context_destructor()
        {
            SiSDeviceChangeData* toVar = toPtr;
            if (toVar != null)
            {
                NativeMemory.Destroy(toVar);
                NativeMemory.Delete(toVar);
                toPtr = null;
            }
        }
    }

    internal partial class NativeDeviceChangedEventDataMarshaler
    {
        /// <summary>
        /// Cleans up the SiSDeviceChangedEventData target with Destroy, then Delete, then a null
        /// toPtr.
        /// </summary>
        private unsafe void marshaller_context_destructor()
        {
            SiSDeviceChangedEventData* toVar = toPtr;
            if (toVar != null)
            {
                NativeMemory.Destroy(toVar);
                NativeMemory.Delete(toVar);
                toPtr = null;
            }
        }
    }

    // msclr_Wrappers.cs
    internal partial class NativeNewMillMarshaler
    {
        /// <summary>
        /// Cleans up a NativeBlock32BK target; a null toPtr skips both calls.
        /// </summary>
        private unsafe void marshaller_context_destructor()
        {
            NativeBlock32BK* toVar = toPtr;
            if (toVar != null)
            {
                NativeMemory.Destroy(toVar);
                NativeMemory.Delete(toVar);
                toPtr = null;
            }
        }
    }

    internal partial class NativeNewMillContextKeyMarshaler
    {
        /// <summary>
        /// Cleans up the SiCNewMillContextKey target by the same two-step release.
        /// </summary>
        private unsafe void marshaller_context_destructor()
        {
            SiCNewMillContextKey* toVar = toPtr;
            if (toVar != null)
            {
                NativeMemory.Destroy(toVar);
                NativeMemory.Delete(toVar);
                toPtr = null;
            }
        }
    }

    internal partial class NativeInstrumentsChangeResponseMarshaler
    {
        /// <summary>
        /// Cleans up the SiSInstrumentsChangeResponseData target; after the call toPtr is null in
        /// every case.
        /// </summary>
        private unsafe void marshaller_context_destructor()
        {
            SiSInstrumentsChangeResponseData* toVar = toPtr;
            if (toVar != null)
            {
                NativeMemory.Destroy(toVar);
                NativeMemory.Delete(toVar);
                toPtr = null;
            }
        }
    }
}
