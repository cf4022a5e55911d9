/*
 * Routing status codes: zero for success, 207 for no route.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Dalrilin.GIS.OSM.Geocoding;

namespace Dalrilin.GIS.OSM.Routing
{
	internal enum EStatus
	{
		SUCCESSFUL = 0,
		NO_ROUTE = 207
	}
}
