/*
 * Declares the AutoMapper maps this application registers: each entity onto its output DTO, and
 * each create or update DTO onto its entity. Maps built with MemberList.Source are validated
 * against the source members, so every DTO property must reach an entity member unless it is
 * exempted.
 */
using Zalvotia.Ics.ZalveRel.Datas;
using Zalvotia.Ics.ZalveRel.Datas.Dtos;
using Zalvotia.Ics.ZalveRel.Records;
using Zalvotia.Ics.ZalveRel.Records.Dtos;

using AutoMapper;

namespace Zalvotia.Ics.ZalveRel;

public class ZalveRelApplicationAutoMapperProfile : Profile
    {
        public ZalveRelApplicationAutoMapperProfile()
        {
            CreateMap<PHCPile, PHCPileDto>();
            // The Eto map is the one the application module names for PHCPile's distributed entity
            // events.
            CreateMap<PHCPile, PHCPileEto>();
            CreateMap<CreatePHCPileDto, PHCPile>(MemberList.Source);
            CreateMap<UpdatePHCPileDto, PHCPile>(MemberList.Source);

            CreateMap<PHCOrderDetail, PHCOrderDetailDto>();
            CreateMap<CreatePHCOrderDetailDto, PHCOrderDetail>(MemberList.Source);
            CreateMap<UpdatePHCOrderDetailDto, PHCOrderDetail>(MemberList.Source);
            CreateMap<PHCOrder, PHCOrderDto>();
            // Details is exempted from source validation, so this map passes the check even though
            // no PHCOrder member is configured to take it.
            CreateMap<CreatePHCOrderDto, PHCOrder>(MemberList.Source)
                .ForSourceMember(x => x.Details, options => options.DoNotValidate());
            CreateMap<UpdatePHCOrderDto, PHCOrder>(MemberList.Source);


            CreateMap<PHCSteamingData, PHCSteamingDataDto>();
            CreateMap<CreatePHCSteamingDataDto, PHCSteamingData>(MemberList.Source);
            CreateMap<UpdatePHCSteamingDataDto, PHCSteamingData>(MemberList.Source);
            
            // ClientName is ignored, so the map leaves it at its default for other code to fill,
            // and validation does not ask for a source for it.
            CreateMap<PHCStretchData, PHCStretchDataDto>() 
                .ForMember(x => x.ClientName, opts => opts.Ignore());
            CreateMap<CreatePHCStretchDataDto, PHCStretchData>(MemberList.Source);
            CreateMap<UpdatePHCStretchDataDto, PHCStretchData>(MemberList.Source); 
            
            CreateMap<PHCStretchClient, PHCStretchClientDto>(); 
            CreateMap<CreatePHCStretchClientDto, PHCStretchClient>(MemberList.Source);
            CreateMap<UpdatePHCStretchClientDto, PHCStretchClient>(MemberList.Source);


        }
    }
