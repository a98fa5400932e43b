// The release halves of the partial native-record owners: each frees its record once, in the
// way the complete owners in the same source file do, and clears toPtr.

namespace Unmanaged.interop
{
    // ContextNativeHandle.cs
    internal partial class ContextNativeHandle
    {
        /// <summary>
        /// Frees the NativeBlock32AQ record of ContextNativeHandle through Module1.delete and
        /// leaves toPtr null, so a later call does nothing.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            // toPtr is read once into a local, so the null test and the free act on the same
            // pointer.
            NativeBlock32AQ* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // INLINE_CS.cs
    internal partial class RawHandleAlpha
    {
        /// <summary>
        /// RawHandleAlpha releases its NativeBlock32BF record the same way; a handle whose record
        /// was never set skips the free.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BF* native = toPtr;
            if (native != null)
            {
                // The record goes back through Module1.delete, which hands it to free, so it must
                // be a block from malloc.
                Module1.delete(native);
                // Clearing toPtr after the free stops a second call from passing the same block to
                // free again.
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleBravo
    {
        /// <summary>
        /// RawHandleBravo releases its NativeBlock32E record; after a second call it is still freed
        /// only once, since toPtr is null by then.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32E* native = toPtr;
            // A null toPtr means no record is owned, and the method returns without calling free.
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleCharlie
    {
        /// <summary>
        /// RawHandleCharlie frees its NativeBlock32AC record here and then drops the pointer.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32AC* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                // From here on, code that tests toPtr sees null rather than the released block.
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleDelta
    {
        /// <summary>
        /// RawHandleDelta releases its NativeBlock32AA record in the same steps: read toPtr, test
        /// it, free it, clear it.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32AA* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class ScanbodyTypeHandle
    {
        /// <summary>
        /// ScanbodyTypeHandle owns a SiSScanbodyTypeInfo record and frees it here behind the same
        /// null guard.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSScanbodyTypeInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                // A null toPtr marks the handle as owning no record any more.
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleEcho
    {
        /// <summary>
        /// RawHandleEcho releases its NativeBlock32CD record; calling it again does nothing.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CD* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleFoxtrot
    {
        /// <summary>
        /// RawHandleFoxtrot frees its NativeBlock32CW record the same way.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CW* native = toPtr;
            // Only a non-null record is freed; when toPtr is null it is left as it is.
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class MaterialProcessingHandle
    {
        /// <summary>
        /// MaterialProcessingHandle releases its SiSMaterialProcessing record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSMaterialProcessing* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleGolf
    {
        /// <summary>
        /// RawHandleGolf frees its NativeBlock32BA record once and nulls toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BA* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleHotel
    {
        /// <summary>
        /// RawHandleHotel releases its NativeBlock32CC record with the same read, test, free and
        /// clear.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CC* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class FilterOptionsItemHandle
    {
        /// <summary>
        /// FilterOptionsItemHandle frees its SiSFilterOptionsItemInfo record; a second call finds
        /// toPtr null.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSFilterOptionsItemInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleIndia
    {
        /// <summary>
        /// RawHandleIndia releases its NativeBlock32AL record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32AL* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class CerecGuideTypeHandle
    {
        /// <summary>
        /// CerecGuideTypeHandle frees its SiSCerecGuideTypeInfo record and leaves toPtr null.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSCerecGuideTypeInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleJuliet
    {
        /// <summary>
        /// RawHandleJuliet releases its NativeBlock32K record in the same way.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32K* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleKilo
    {
        /// <summary>
        /// RawHandleKilo frees its NativeBlock32DC record once.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32DC* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleLima
    {
        /// <summary>
        /// RawHandleLima releases its NativeBlock32DD record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32DD* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleMike
    {
        /// <summary>
        /// RawHandleMike frees its NativeBlock32G record behind the null guard.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32G* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleNovember
    {
        /// <summary>
        /// RawHandleNovember releases its NativeBlock32H record; a repeated call does nothing.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32H* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleOscar
    {
        /// <summary>
        /// RawHandleOscar frees its NativeBlock32BP record and nulls toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BP* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandlePapa
    {
        /// <summary>
        /// RawHandlePapa releases its NativeBlock32BQ record in the same way.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BQ* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleQuebec
    {
        /// <summary>
        /// RawHandleQuebec frees its NativeBlock32AN record once.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32AN* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleRomeo
    {
        /// <summary>
        /// RawHandleRomeo releases its NativeBlock32BI record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BI* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    internal partial class RawHandleSierra
    {
        /// <summary>
        /// RawHandleSierra's record type is NativeInfoRomeo, not a NativeBlock32 type, but it is
        /// released by the same steps.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeInfoRomeo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // MillModeHandle.cs
    internal partial class MillModeHandle
    {
        /// <summary>
        /// MillModeHandle frees its SiSMillModeInfo record and leaves toPtr null.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSMillModeInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeBufferHandle.cs
    internal partial class NativeBufferHandle
    {
        /// <summary>
        /// NativeBufferHandle releases its NativeBlock32BC record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BC* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeCursorHandle.cs
    internal partial class NativeCursorHandle
    {
        /// <summary>
        /// NativeCursorHandle frees its NativeBlock32CY record once.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CY* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeDeviceHandle.cs
    internal partial class NativeDeviceHandle
    {
        /// <summary>
        /// NativeDeviceHandle releases its NativeBlock32CP record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CP* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeFrameHandle.cs
    internal partial class NativeFrameHandle
    {
        /// <summary>
        /// NativeFrameHandle frees its NativeBlock32CX record behind the null guard.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CX* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeGroupHandle.cs
    internal partial class NativeGroupHandle
    {
        /// <summary>
        /// NativeGroupHandle releases its NativeBlock32CZ record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CZ* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeIndexHandle.cs
    internal partial class NativeIndexHandle
    {
        /// <summary>
        /// NativeIndexHandle frees its NativeBlock32CH record and nulls toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CH* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeJobHandle.cs
    internal partial class NativeJobHandle
    {
        /// <summary>
        /// NativeJobHandle owns a NativeRecordMike record and releases it by the same steps.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeRecordMike* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeListHandle.cs
    internal partial class NativeListHandle
    {
        /// <summary>
        /// NativeListHandle frees its NativeBlock32BR record once.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BR* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativePortHandle.cs
    internal partial class NativePortHandle
    {
        /// <summary>
        /// NativePortHandle releases its NativeBlock32Y record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32Y* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeQueueHandle.cs
    internal partial class NativeQueueHandle
    {
        /// <summary>
        /// NativeQueueHandle frees its NativeBlock32DF record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32DF* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeRecordHandle.cs
    internal partial class NativeRecordHandle
    {
        /// <summary>
        /// NativeRecordHandle releases its NativeBlock32AX record; a second call finds toPtr null.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32AX* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeRegionHandle.cs
    internal partial class NativeRegionHandle
    {
        /// <summary>
        /// NativeRegionHandle frees its NativeBlock32CB record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CB* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeSessionHandle.cs
    internal partial class NativeSessionHandle
    {
        /// <summary>
        /// NativeSessionHandle releases its NativeBlock32BD record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32BD* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeStateHandle.cs
    internal partial class NativeStateHandle
    {
        /// <summary>
        /// NativeStateHandle frees its NativeBlock32CA record once.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32CA* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeStreamHandle.cs
    internal partial class NativeStreamHandle
    {
        /// <summary>
        /// NativeStreamHandle releases its NativeBlock32V record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32V* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeTableHandle.cs
    internal partial class NativeTableHandle
    {
        /// <summary>
        /// NativeTableHandle owns a NativeRecordKilo record and frees it here.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeRecordKilo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeTokenHandle.cs
    internal partial class NativeTokenHandle
    {
        /// <summary>
        /// NativeTokenHandle releases its NativeRecordOscar record and nulls toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeRecordOscar* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeVolumeHandle.cs
    internal partial class NativeVolumeHandle
    {
        /// <summary>
        /// NativeVolumeHandle frees its NativeBlock32N record.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32N* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // NativeZoneHandle.cs
    internal partial class NativeZoneHandle
    {
        /// <summary>
        /// NativeZoneHandle releases its NativeBlock32T record once.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            NativeBlock32T* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // RestorationTypeHandle.cs
    internal partial class RestorationTypeHandle
    {
        /// <summary>
        /// RestorationTypeHandle frees its SiSRestorationTypeInfo record and clears toPtr.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSRestorationTypeInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }

    // ToothHandle.cs
    internal partial class ToothHandle
    {
        /// <summary>
        /// ToothHandle releases its SiSToothInfo record by the same steps as the handles above.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            SiSToothInfo* native = toPtr;
            if (native != null)
            {
                Module1.delete(native);
                toPtr = null;
            }
        }
    }
}
