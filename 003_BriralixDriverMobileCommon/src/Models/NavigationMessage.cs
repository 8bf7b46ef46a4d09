/*
 * Declares six data-free classes with only parameterless constructors, plus LoggerMessage, which
 * carries a single log text.
 */
using System;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Common.Models
{
    public class NavigationMessage
    {
        public NavigationMessage()
        {

        }
    }

    public class NavigationTrackingMessage
    {
        public NavigationTrackingMessage()
        {

        }

    }

    public class NavigationMoveDeatailsMessage
    {
        public NavigationMoveDeatailsMessage()
        {

        }
    }

    public class ShowPopup
    {
        public ShowPopup()
        {

        }
    }

    public class GoBackNavigation
    {
        public GoBackNavigation()
        {

        }

    }

    public class GPSTrackingMessage
    {
        public GPSTrackingMessage()
        {
        }

    }
    /// <summary>
    /// LogMessage has no initializer, so it is null until a sender sets it.
    /// </summary>
    public class LoggerMessage
    {
        public String LogMessage { get; set; }
        public LoggerMessage() {

        }

    }
}
