/*
 * Delegate type for any method that takes one bool and returns nothing.
 */
namespace SM120Configurator
{
    delegate void BoolArgumentMethodInvoker(bool value);
}
