/*
 * ODBC driver choices, with SQL_SERVER as the only member and the default.
 */
namespace Nordator.Utilities.ODBC
{
public enum ODBC_DRIVERS
{
    SQL_SERVER

}
}
