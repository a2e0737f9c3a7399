/*
 * Declares another no-argument, void callback type, shaped like the FennoLia one.
 */
namespace CustomCode {
    public delegate void EmptyEventHandler();
}
