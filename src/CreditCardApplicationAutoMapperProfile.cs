/*
 * Empty AutoMapper profile that defines no maps.
 */
using AutoMapper;

namespace QuaviNia.XTime.CreditCard;

public class CreditCardApplicationAutoMapperProfile : Profile
{
    public CreditCardApplicationAutoMapperProfile()
    {
    }
}
