/*
 * Declares an empty subclass of ErrorCollectorHandler, adding no behaviour of its own.
 */
using ValtaNix.ErrorCollector;

public class ECHandler : ErrorCollectorHandler
{
}
