/*
 * Three networker kinds, NONE (0), ACCEPTER (1) and CONNECTOR (2); NONE is the enum's default
 * value.
 */
namespace ValtaNix.NNET
{
    public enum NetworkerType
    {
        NONE,
        ACCEPTER,
        CONNECTOR
    }
}
