/*
 * Database provider kinds, where Default comes first and so is value 0, the default.
 */
namespace Nordator.Utilities.Configuration
{
public enum eComponentDataProvider
{
    Default,
    SqlServer,
    OleDb,
    Odbc,
    SqlServerCe,
    OdbcDataDirect,
    OdbcFireBird,
    OleDbOracle,
    ADO_NET,
    OleDbAccess
}
}
