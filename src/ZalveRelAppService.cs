using Zalvotia.Ics.ZalveRel.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.ZalveRel;

public abstract class ZalveRelAppService : ApplicationService
{
    protected ZalveRelAppService()
    {
        // Resolves L[...] texts from the ZalveRel resource and maps objects with this module's
        // profile.
        LocalizationResource = typeof(ZalveRelResource);
        ObjectMapperContext = typeof(ZalveRelApplicationModule);
    }
}
