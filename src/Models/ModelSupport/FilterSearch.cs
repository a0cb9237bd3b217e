/*
 * Pairs a display text with an integer value; visible only inside this assembly.
 */
namespace LoginPage.Models.ModelSupport
{
    internal class FilterSearch
    {
        public string text { get; set; }
        public int value { get; set; }
    }

}
