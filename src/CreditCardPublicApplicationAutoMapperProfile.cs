/*
 * Maps the Cards entity to the public CardDto and CardPageDto, which are separate types from the
 * admin DTOs of the same names.
 */
using AutoMapper;
using QuaviNia.XTime.CreditCard.Card;
using QuaviNia.XTime.CreditCard.Card.Public.Dtos;

namespace QuaviNia.XTime.CreditCard;

public class CreditCardPublicApplicationAutoMapperProfile : Profile
{
    public CreditCardPublicApplicationAutoMapperProfile()
    {
        CreateMap<Cards, CardDto>(MemberList.Destination);
        CreateMap<Cards, CardPageDto>(MemberList.Destination);
    }
}
