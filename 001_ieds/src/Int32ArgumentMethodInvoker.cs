/*
 * Delegate type for any method that takes one int and returns nothing.
 */
namespace SM120Configurator
{
    delegate void Int32ArgumentMethodInvoker(int value);
}
