// Stand-in for SmartLocalization (SmartCultureInfo): a language the game ships data for.
namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }
}
