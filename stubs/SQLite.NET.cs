// Stand-in: the namespace of an outside SQLite wrapper that sovmestitVetvi.cs imports.
// No registry serves that wrapper and no member of it is called; the SQLite work is done by
// sqliteclass over System.Data.SQLite. This file only lets the import resolve.
namespace SQLite.NET
{
}
