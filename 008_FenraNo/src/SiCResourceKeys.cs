/*
 * Holds the ComponentResourceKey values under which styles, template selectors, images, icons,
 * button, progress bar and background resources are looked up in theme resources. Each key is
 * built on the first read of its property, cached in a static field, and returned unchanged
 * afterwards. Keys are anchored on one of three types: SiCStepMenu for the step menu entries,
 * SiCResourceKeys itself for the shared entries, and SiCMenu for the Bagel styles. A theme
 * dictionary must declare an entry with the same type and resource id pair for the lookup to find
 * it.
 */
using System.Windows;

namespace FenraNo
{
    /// <summary>
    /// Enthält die DataTemplate-ResourceKeys des StepMenus.
    /// </summary>
    public static class SiCResourceKeys
    {
        #region Fields

        /// <summary>
        /// Backing fields stay null until the matching property is first read, and no other code in
        /// this class writes them.
        /// </summary>
        static ComponentResourceKey _StepMenuNextContentButtonStyleResourceKey;
        static ComponentResourceKey _StepMenuNextButtonStyleResourceKey;
        static ComponentResourceKey _StepMenuBackButtonStyleResourceKey;
        static ComponentResourceKey _StepMenuBackContentButtonStyleResourceKey;
        static ComponentResourceKey _StepMenuControlButtonStyleResourceKey;
        static ComponentResourceKey _StepMenuProgressBarStyleResourceKey;
        static ComponentResourceKey _StepMenuContentButtonStyleResourceKey;
        static ComponentResourceKey _StepMenuContentOkCancelFrameStyleResourceKey;
        static ComponentResourceKey _StepMenuContentOkCancelStyleResourceKey;
        static ComponentResourceKey _ContentDynamicUpBottomStyleResourceKey;
        static ComponentResourceKey _StepMenuItemTemplateSelectorResourceKey;
        static ComponentResourceKey _SelectionListBubbleStyleResourceKey;
        static ComponentResourceKey _SelectionListBubbleItemTemplateSelectorResourceKey;
        static ComponentResourceKey _SiRCancelImageResourceKey;
        static ComponentResourceKey _SiROkImageResourceKey;
        static ComponentResourceKey _SiRCancelIconResourceKey;
        static ComponentResourceKey _SiROkIconResourceKey;
        static ComponentResourceKey _SiLevelUpIconResourceKey;
        static ComponentResourceKey _StandardButtonStyleResourceKey;
        static ComponentResourceKey _ProgressBarStyleResourceKey;
        static ComponentResourceKey _ToolControlBackgroundResourceKey;
        static ComponentResourceKey _BagelStyleResourceKey;
        static ComponentResourceKey _BagelItemStyleResourceKey;
        static ComponentResourceKey _sidePanelBagelItemStyleResourceKey;
        static ComponentResourceKey _BagelSubItemStyleResourceKey;

        #endregion

        #region Static Properties

        /// <summary>
        /// Builds the key on SiCStepMenu with id NextContentButtonStyle. Two threads reading it
        /// first at the same moment could each build an instance; ComponentResourceKey compares by
        /// type and id, so both instances match the same resource entry.
        /// </summary>
        public static ComponentResourceKey StepMenuNextContentButtonStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._StepMenuNextContentButtonStyleResourceKey == null)
                {
                    _StepMenuNextContentButtonStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "NextContentButtonStyle");
                }
                return SiCResourceKeys._StepMenuNextContentButtonStyleResourceKey;
            }
        }

        /// <summary>
        /// Key NextButtonStyle on SiCStepMenu. Like every getter in this class, it returns the same
        /// instance on each read after the first.
        /// </summary>
        public static ComponentResourceKey StepMenuNextButtonStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._StepMenuNextButtonStyleResourceKey == null)
                {
                    _StepMenuNextButtonStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "NextButtonStyle");
                }
                return SiCResourceKeys._StepMenuNextButtonStyleResourceKey;
            }
        }

        /// <summary>
        /// Key BackButtonStyle. Because it is anchored on SiCStepMenu, resource lookup searches the
        /// themes of the assembly that holds that type.
        /// </summary>
        public static ComponentResourceKey StepMenuBackButtonStyleResourceKey
        {
            get
            {
                if (_StepMenuBackButtonStyleResourceKey == null)
                {
                    _StepMenuBackButtonStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "BackButtonStyle");
                }
                return _StepMenuBackButtonStyleResourceKey;
            }
        }

        /// <summary>
        /// Key BackContentButtonStyle on SiCStepMenu, built once and then reused.
        /// </summary>
        public static ComponentResourceKey StepMenuBackContentButtonStyleResourceKey
        {
            get
            {
                if (_StepMenuBackContentButtonStyleResourceKey == null)
                {
                    _StepMenuBackContentButtonStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "BackContentButtonStyle");
                }
                return _StepMenuBackContentButtonStyleResourceKey;
            }
        }

        /// <summary>
        /// Key ControlButtonStyle on SiCStepMenu, built once and then reused.
        /// </summary>
        public static ComponentResourceKey StepMenuControlButtonStyleResourceKey
        {
            get
            {
                if (_StepMenuControlButtonStyleResourceKey == null)
                {
                    _StepMenuControlButtonStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "ControlButtonStyle");
                }
                return _StepMenuControlButtonStyleResourceKey;
            }
        }

        /// <summary>
        /// Unlike the ids next to it, this id carries a StepMenu prefix (StepMenuProgressBarStyle),
        /// so the theme entry must use that exact string.
        /// </summary>
        public static ComponentResourceKey StepMenuProgressBarStyleResourceKey
        {
            get
            {
                if (_StepMenuProgressBarStyleResourceKey == null)
                {
                    _StepMenuProgressBarStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "StepMenuProgressBarStyle");
                }
                return _StepMenuProgressBarStyleResourceKey;
            }
        }

        /// <summary>
        /// Key ContentButtonStyle on SiCStepMenu, built once and then reused.
        /// </summary>
        public static ComponentResourceKey StepMenuContentButtonStyleResourceKey
        {
            get
            {
                if (_StepMenuContentButtonStyleResourceKey == null)
                {
                    _StepMenuContentButtonStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "ContentButtonStyle");
                }
                return _StepMenuContentButtonStyleResourceKey;
            }
        }

        /// <summary>
        /// Internal, like the next three keys, so only code in this assembly can reference the
        /// property.
        /// </summary>
        internal static ComponentResourceKey StepMenuContentOkCancelFrameStyleResourceKey
        {
            get
            {
                if (_StepMenuContentOkCancelFrameStyleResourceKey == null)
                {
                    _StepMenuContentOkCancelFrameStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "ContentOkCancelFrameStyle");
                }
                return _StepMenuContentOkCancelFrameStyleResourceKey;
            }
        }

        /// <summary>
        /// Key ContentOkCancelStyle on SiCStepMenu; it is a separate key from the frame style
        /// above, so the two resolve to separate entries.
        /// </summary>
        internal static ComponentResourceKey StepMenuContentOkCancelStyleResourceKey
        {
            get
            {
                if (_StepMenuContentOkCancelStyleResourceKey == null)
                {
                    _StepMenuContentOkCancelStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "ContentOkCancelStyle");
                }
                return _StepMenuContentOkCancelStyleResourceKey;
            }
        }

        /// <summary>
        /// Key ContentDynamicUpBottomStyle, also anchored on SiCStepMenu even though its name
        /// carries no StepMenu prefix.
        /// </summary>
        internal static ComponentResourceKey ContentDynamicUpBottomStyleResourceKey
        {
            get
            {
                if (_ContentDynamicUpBottomStyleResourceKey == null)
                {
                    _ContentDynamicUpBottomStyleResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "ContentDynamicUpBottomStyle");
                }
                return _ContentDynamicUpBottomStyleResourceKey; ;
            }
        }

        /// <summary>
        /// Key for the ItemTemplateSelector entry; the resource found under it is a template
        /// selector and not a style.
        /// </summary>
        internal static ComponentResourceKey StepMenuItemTemplateSelectorResourceKey
        {
            get
            {
                if (_StepMenuItemTemplateSelectorResourceKey == null)
                {
                    _StepMenuItemTemplateSelectorResourceKey = new ComponentResourceKey(typeof(StepMenu.SiCStepMenu),
                        "ItemTemplateSelector");
                }
                return _StepMenuItemTemplateSelectorResourceKey; ;
            }
        }

        /// <summary>
        /// From here on the keys are anchored on SiCResourceKeys itself, so their entries are
        /// looked up in the themes of this class's assembly.
        /// </summary>
        public static ComponentResourceKey SelectionListBubbleStyleResourceKey
        {
            get
            {
                if (_SelectionListBubbleStyleResourceKey == null)
                {
                    _SelectionListBubbleStyleResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                        "SelectionListBubbleStyle");
                }
                return _SelectionListBubbleStyleResourceKey;
            }
        }


        /// <summary>
        /// Key SelectionListBubbleItemTemplateSelector; it pairs with the style key above and
        /// shares its anchor type.
        /// </summary>
        public static ComponentResourceKey SelectionListBubbleItemTemplateSelectorResourceKey
        {
            get
            {
                if (SiCResourceKeys._SelectionListBubbleItemTemplateSelectorResourceKey == null)
                {
                    SiCResourceKeys._SelectionListBubbleItemTemplateSelectorResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "SelectionListBubbleItemTemplateSelector");
                }
                return SiCResourceKeys._SelectionListBubbleItemTemplateSelectorResourceKey;
            }
        }


        /// <summary>
        /// Key SiRCancelImage. It is distinct from SiRCancelIcon below because the ids differ.
        /// </summary>
        public static ComponentResourceKey SiRCancelImageResourceKey
        {
            get
            {
                if (SiCResourceKeys._SiRCancelImageResourceKey == null)
                {
                    SiCResourceKeys._SiRCancelImageResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "SiRCancelImage");
                }
                return SiCResourceKeys._SiRCancelImageResourceKey; ;
            }
        }

        /// <summary>
        /// Key SiROkImage, anchored on SiCResourceKeys.
        /// </summary>
        public static ComponentResourceKey SiROkImageResourceKey
        {
            get
            {
                if (SiCResourceKeys._SiROkImageResourceKey == null)
                {
                    SiCResourceKeys._SiROkImageResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "SiROkImage");
                }
                return SiCResourceKeys._SiROkImageResourceKey; ;
            }
        }


        /// <summary>
        /// Key SiRCancelIcon, anchored on SiCResourceKeys.
        /// </summary>
        public static ComponentResourceKey SiRCancelIconResourceKey
        {
            get
            {
                if (SiCResourceKeys._SiRCancelIconResourceKey == null)
                {
                    SiCResourceKeys._SiRCancelIconResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "SiRCancelIcon");
                }
                return SiCResourceKeys._SiRCancelIconResourceKey; ;
            }
        }


        /// <summary>
        /// Key SiROkIcon, anchored on SiCResourceKeys.
        /// </summary>
        public static ComponentResourceKey SiROkIconResourceKey
        {
            get
            {
                if (SiCResourceKeys._SiROkIconResourceKey == null)
                {
                    SiCResourceKeys._SiROkIconResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "SiROkIcon");
                }
                return SiCResourceKeys._SiROkIconResourceKey;
            }
        }

        /// <summary>
        /// Key SiLevelUpIcon, anchored on SiCResourceKeys.
        /// </summary>
        public static ComponentResourceKey SiLevelUpIconResourceKey
        {
            get
            {
                if (SiCResourceKeys._SiLevelUpIconResourceKey == null)
                {
                    SiCResourceKeys._SiLevelUpIconResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "SiLevelUpIcon");
                }
                return SiCResourceKeys._SiLevelUpIconResourceKey; ;
            }
        }

        /// <summary>
        /// Key StandardButtonStyle, anchored on SiCResourceKeys and independent of the step menu
        /// button keys.
        /// </summary>
        public static ComponentResourceKey StandardButtonStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._StandardButtonStyleResourceKey == null)
                {
                    SiCResourceKeys._StandardButtonStyleResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "StandardButtonStyle");
                }
                return SiCResourceKeys._StandardButtonStyleResourceKey; ;
            }
        }


        /// <summary>
        /// Separate from StepMenuProgressBarStyleResourceKey: both the anchor type and the id
        /// differ, so the two keys never compare equal.
        /// </summary>
        public static ComponentResourceKey ProgressBarStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._ProgressBarStyleResourceKey == null)
                {
                    SiCResourceKeys._ProgressBarStyleResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "ProgressBarStyle");
                }
                return SiCResourceKeys._ProgressBarStyleResourceKey;
            }
        }
        
        /// <summary>
        /// Key ToolControlBackground; the entry it finds is whatever the theme declares under that
        /// id.
        /// </summary>
        public static ComponentResourceKey ToolControlBackgroundResourceKey
        {
            get
            {
                if (SiCResourceKeys._ToolControlBackgroundResourceKey == null)
                {
                    SiCResourceKeys._ToolControlBackgroundResourceKey = new ComponentResourceKey(typeof(SiCResourceKeys),
                    "ToolControlBackground");
                }
                return SiCResourceKeys._ToolControlBackgroundResourceKey;
            }
        }
           
     
        /// <summary>
        /// The Bagel keys are anchored on SiCMenu, so their theme entries are searched in the
        /// assembly that holds that type.
        /// </summary>
        public static ComponentResourceKey BagelStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._BagelStyleResourceKey == null)
                {
                    SiCResourceKeys._BagelStyleResourceKey = new ComponentResourceKey(typeof(SiCMenu),
                       "BagelStyle");
                }
                return SiCResourceKeys._BagelStyleResourceKey; ;
            }
        }

        /// <summary>
        /// Key BagelItemStyle on SiCMenu.
        /// </summary>
        public static ComponentResourceKey BagelItemStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._BagelItemStyleResourceKey == null)
                {
                    SiCResourceKeys._BagelItemStyleResourceKey = new ComponentResourceKey(typeof(SiCMenu),
                       "BagelItemStyle");
                }
                return SiCResourceKeys._BagelItemStyleResourceKey;
            }
        }

        /// <summary>
        /// Key SidePanelBagelItemStyle, backed by the lower-case
        /// _sidePanelBagelItemStyleResourceKey field.
        /// </summary>
        public static ComponentResourceKey SidePanelBagelItemStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._sidePanelBagelItemStyleResourceKey == null)
                {
                    SiCResourceKeys._sidePanelBagelItemStyleResourceKey = new ComponentResourceKey(typeof(SiCMenu),
                       "SidePanelBagelItemStyle");
                }
                return SiCResourceKeys._sidePanelBagelItemStyleResourceKey;
            }
        }

        /// <summary>
        /// Key BagelSubItemStyle on SiCMenu, built once and then reused.
        /// </summary>
        public static ComponentResourceKey BagelSubItemStyleResourceKey
        {
            get
            {
                if (SiCResourceKeys._BagelSubItemStyleResourceKey == null)
                {
                    SiCResourceKeys._BagelSubItemStyleResourceKey = new ComponentResourceKey(typeof(SiCMenu),
                       "BagelSubItemStyle");
                }
                return SiCResourceKeys._BagelSubItemStyleResourceKey; ;
            }
        }
        #endregion
    }
}
