/*
 * Wires the application layer: it registers AutoMapper as this module's object mapper, loads the
 * assembly's profiles with validation, and turns on distributed entity events for PHCPile,
 * published as PHCPileEto.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.ZalveRel;

[DependsOn(
    typeof(ZalveRelDomainModule),
    typeof(ZalveRelApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule)
    )]
public class ZalveRelApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<ZalveRelApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to true, a profile map that fails validation is reported at
            // startup instead of at the first mapping call.
            options.AddMaps<ZalveRelApplicationModule>(validate: true);
        });
        
        Configure<AbpDistributedEntityEventOptions>(options =>
 {
     options.AutoEventSelectors.Add<Zalvotia.Ics.ZalveRel.Records.PHCPile>();
     options.EtoMappings.Add<Zalvotia.Ics.ZalveRel.Records.PHCPile, Zalvotia.Ics.ZalveRel.Records.PHCPileEto>();
 });
        
    }
}
