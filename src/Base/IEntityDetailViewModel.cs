/*
 * Declares one asynchronous Save operation that implementing view models provide.
 */
using System.Threading.Tasks;

namespace PraxisApp.Base;

public interface IEntityDetailViewModel
{
    Task Save();
}
