/*
 * Serializable list item carrying a drag-and-drop action, its target and the list of file strings
 * involved, which stays null until assigned.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSDragDropFileInfo : SiSListItemInfoBase
    {
        public SiEDragDropAction m_eDragDropAction;
        public SiEDragDropTarget m_eDragDropTarget;
        public List<string> m_sFileList;

        public SiSDragDropFileInfo()
        {
        }
    }
}
