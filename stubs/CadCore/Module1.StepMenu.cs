// Stand-in for the native CAD core's step-menu helpers that Module1 links (outside code that can't
// be had): message assignment and the reply data it carries.
internal partial class Module1
{
    internal static unsafe void AssignMessageGUIStepMenuLevel2(SiCRTMessageGUIStepMenuLevel2* pDest, SiCRTMessageGUIStepMenuLevel2* pSource)
    {
        *pDest = *pSource;
    }

    internal static unsafe SiSMessageGUIMenuReply** GetMenuReplyData(SiCRTMessageGUIStepMenuLevel2* pMessage)
    {
        return &pMessage->m_pReply;
    }

    internal static unsafe SiSMessageGUIMenuReply* DereferenceMenuReplyData(SiSMessageGUIMenuReply** ppReply)
    {
        return *ppReply;
    }
}
