/*
 * The base of the Location API's providers: a provider stands for one report type (named by its
 * LocationProviderDescription) and is asked for reports no more often than its minimum interval.
 */
using System;

namespace Windows7.Location
{
    /// <summary>
    /// Names the report type (the GUID of its Location API report interface) a provider gives.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class LocationProviderDescriptionAttribute : Attribute
    {
        private readonly Guid _reportType;

        public LocationProviderDescriptionAttribute(string reportType)
        {
            _reportType = new Guid(reportType);
        }

        public Guid ReportType
        {
            get { return _reportType; }
        }
    }

    public abstract class LocationReport
    {
    }

    public class LatLongLocationReport : LocationReport
    {
    }

    public abstract class LocationProvider
    {
        private readonly UInt32 _minReportInterval;

        protected LocationProvider(UInt32 minReportInterval)
        {
            _minReportInterval = minReportInterval;
        }

        /// <summary>
        /// The minimum interval between reports, in milliseconds.
        /// </summary>
        public UInt32 MinReportInterval
        {
            get { return _minReportInterval; }
        }

        protected abstract LocationReport CreateReport();
    }
}
