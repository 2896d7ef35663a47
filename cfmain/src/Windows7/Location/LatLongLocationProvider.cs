/*
 * Declares a location provider whose CreateReport override returns a new LatLongLocationReport,
 * passing the minimum report interval to its base.
 */
using System;

namespace Windows7.Location
{
    [LocationProviderDescription("7FED806D-0EF8-4F07-80AC-36A0BEAE3134")]
    public class LatLongLocationProvider : LocationProvider
    {
        public LatLongLocationProvider(UInt32 minReportInterval) : base(minReportInterval) { }
        protected override LocationReport CreateReport()
        {
            return new LatLongLocationReport();
        }
    }
}
