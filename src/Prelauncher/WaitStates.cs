/*
 * Start state read from the manifest's second token. It is matched by exact name, and ERROR is
 * used for anything else.
 */
namespace Prelauncher
{
    enum WaitStates
    {
        CONTINUE    = 0,
        HALT        = 1,
        ERROR       = 2
    }
}
