/*
 * Gives guild page views typed access to the controller of the page currently shown. Every
 * property casts the same PageSwitcher.Instance.currentPageController to a different controller
 * type. A view must therefore use only the property that matches its page.
 */
using UnityEngine;

using Lorroren.Common;

namespace Ralvizo
{
    public class BaseGuildView : UnityEngine.MonoBehaviour
    {
        protected GuildSearchController guildSearchController
        {
            get
            {
                // An explicit cast: if another controller type is the current page, this throws
                // InvalidCastException instead of returning null. The same holds for every
                // property below.
                return (GuildSearchController)PageSwitcher.Instance.currentPageController;
            }
        }
        
        protected GuildCreateController guildCreateController
        {
            get
            {
                return (GuildCreateController)PageSwitcher.Instance.currentPageController;
            }
        }
        
        protected GuildChatController guildChatController
        {
            get
            {
                return (GuildChatController)PageSwitcher.Instance.currentPageController;
            }
        }
        
        protected GuildMemberJoinController guildMemberJoinController
        {
            get
            {
                return (GuildMemberJoinController)PageSwitcher.Instance.currentPageController;
            }
        }
        
        protected GuildMemberExpulsionController guildMemberExpulsionController
        {
            get
            {
                return (GuildMemberExpulsionController)PageSwitcher.Instance.currentPageController;
            }
        }
        
        protected GuildSubMasterAppointmentController guildSubMasterAppointmentController
        {
            get
            {
                return (GuildSubMasterAppointmentController)PageSwitcher.Instance.currentPageController;
            }
        }
        
        protected GuildMasterChangeController guildMasterChangeController
        {
            get
            {
                return (GuildMasterChangeController)PageSwitcher.Instance.currentPageController;
            }
        }

        protected GuildInfoController guildInfoController
        {
            get
            {
                return (GuildInfoController)PageSwitcher.Instance.currentPageController;
            }
        }
    }
}
