/*
 * Names the one dispatch code compared here; DespachoCodigo is a nullable int, so a comparison
 * needs a cast.
 */
namespace Nordator.Utilities
{
public enum eDespacho
{
    CFT_2_10 = 0x3F,
}
}
