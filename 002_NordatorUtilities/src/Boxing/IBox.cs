/*
 * Exposes a wrapped value as a read-only object.
 */
namespace Nordator.Utilities.Boxing
{
public interface IBox
{
    object Value { get; }
}
}
