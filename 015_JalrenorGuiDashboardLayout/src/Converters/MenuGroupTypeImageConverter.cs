/*
 * A one-way converter that turns a MenuGroupType into one of seven image Uris, each supplied as a
 * property, usually from XAML. Several names do not match: PublicationControls maps to
 * CurveSettingsUri and Admin maps to UsersUri.
 */
using Jalrenor.Gui.Dashboard.Layout.Enum;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace Jalrenor.Gui.Dashboard.Layout.Converters
{
    [ExcludeFromCodeCoverage]
    public class MenuGroupTypeImageConverter : IValueConverter
    {
        public Uri MarketsUri { get; set; }

        public Uri CurveMaintenanceUri { get; set; }

        public Uri CurveSettingsUri { get; set; }

        public Uri ChatUri { get; set; }

        public Uri UsersUri { get; set; }

        public Uri FxUri { get; set; }

        public Uri PremiumsUri { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, a non-enum value, or an enum member not listed below returns
            // Binding.DoNothing, which leaves the target's current value as it is.
            if (value is not MenuGroupType menuGroupType)
                return Binding.DoNothing;

            switch (menuGroupType)
            {
                case MenuGroupType.Markets: return MarketsUri;
                case MenuGroupType.CurveMaintenance: return CurveMaintenanceUri;
                case MenuGroupType.PublicationControls: return CurveSettingsUri;
                case MenuGroupType.Admin: return UsersUri;
                case MenuGroupType.ChatScraper: return ChatUri;
                case MenuGroupType.Fx: return FxUri;
                case MenuGroupType.FeesAndPremiums: return PremiumsUri;

            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Returning DoNothing means a two-way binding never writes an image back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
