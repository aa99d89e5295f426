/*
 * A DTO that holds one integer value.
 */
namespace QuaviNia.XTime.CreditCard.Samples;

public class SampleDto
{
    public int Value { get; set; }
}
