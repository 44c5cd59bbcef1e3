// The namespaces Interfaces and Interfaces.Interface are named in usings
// (frmCoreMain.ErrorsAndQueueButtons.cs, FrmMethods.cs) but none of their types is used.
namespace Interfaces.Interface
{
}
