/*
 * Delegate type for any method that takes one string and returns nothing.
 */
namespace SM120Configurator
{
    delegate void StringArgumentMethodInvoker(string value);
}
