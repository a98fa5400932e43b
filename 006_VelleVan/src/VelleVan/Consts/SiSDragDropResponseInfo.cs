/*
 * Serializable list item carrying one drag-and-drop effect as a reply.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSDragDropResponseInfo : SiSListItemInfoBase
    {
        public SiEDragDropEffect m_eDragDropEffect;

        public SiSDragDropResponseInfo()
        {
        }
    }
}
