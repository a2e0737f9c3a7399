/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace FennoLia {
    public delegate void EmptyEventHandler();
}
