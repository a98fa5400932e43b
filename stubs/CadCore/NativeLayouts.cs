// Stand-in for the native CAD core's records whose layout the C++/CLI code relies on, and for the
// C++/CLI marshalling support (msclr's context_node_base and marshal_context), outside code.
using System;

/// <summary>Native three-state value: four bytes, 0 not set, positive yes, negative no.</summary>
public struct SiCTristate { public int m_nState; }

/// <summary>Holders of a GCHandle in their first eight bytes.</summary>
public struct GcHandleHolderA { public long m_hHandle; }
public struct GcHandleHolderB { public long m_hHandle; }
public struct ManagedHandleRef { public long m_hHandle; }

/// <summary>Base of the nodes a marshal_context keeps for its converted values.</summary>
public abstract class context_node_base
{
}

/// <summary>
/// Context of the values converted for native calls; the code here converts none through it, so
/// disposing it has nothing to free.
/// </summary>
public sealed class marshal_context : IDisposable
{
    public void Dispose()
    {
    }
}

/// <summary>ATL string: the pointer to its NUL-terminated UTF-16 text comes first.</summary>
public unsafe struct AtlStringRef { public char* m_pszData; }

/// <summary>Common head of the portal item records.</summary>
public struct SiSPortalItemInfoBase
{
    public int eMsgAction;
    public SiCTristate isVisible;
    public SiCTristate isEnabled;
    public SiCTristate isSelected;
    public byte m_bHighlight;
}
