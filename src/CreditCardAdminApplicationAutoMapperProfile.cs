/*
 * Registers maps from the Cards entity to the admin DTOs that CardsAdminAppService returns;
 * MemberList.Destination means that, when validated, every DTO member must be mapped.
 */
using AutoMapper;
using QuaviNia.XTime.CreditCard.Card;
using QuaviNia.XTime.CreditCard.Card.Admin.Dtos;

namespace QuaviNia.XTime.CreditCard;

public class CreditCardAdminApplicationAutoMapperProfile : Profile
{
    public CreditCardAdminApplicationAutoMapperProfile()
    {
        CreateMap<Cards, CreateCardResponseDto>(MemberList.Destination);
        CreateMap<Cards, UpdateCardResponseDto>(MemberList.Destination);
        CreateMap<Cards, CardDto>(MemberList.Destination);
        CreateMap<Cards, CardPageDto>(MemberList.Destination);
    }
}
