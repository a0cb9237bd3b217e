/*
 * Receives the route response for GoogleMapsAPIController; the lowercase names must match the JSON
 * keys, since deserialization there uses System.Text.Json's case-sensitive default options.
 */
namespace LoginPage.DTOs.Models
{
    public class RouteInfoDTO
    {
        public DistanceInfo distance { get; set; }
        public DurationInfo duration { get; set; }

        public RouteInfoDTO() { }

        /// <summary>
        /// These are structs, so a missing field leaves text null and value 0 instead of a null
        /// object.
        /// </summary>
        public struct DistanceInfo
        {
            public string text { get; set; }
            public int value { get; set; }
        }

        public struct DurationInfo
        {
            public string text { get; set; }
            public int value { get; set; }
        }
    }
}
