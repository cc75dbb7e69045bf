/*
 * Empty class whose Execute method does nothing and holds no state.
 */
namespace SharedPages;

public class _Imports
{

    protected void Execute()
    {
    }

}
