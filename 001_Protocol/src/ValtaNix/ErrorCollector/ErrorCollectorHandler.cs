/*
 * Base handler whose virtual hooks for packet errors and setting errors do nothing unless a
 * subclass overrides them.
 */
using ValtaNix.ErrorCollector.PROTOCOL;

namespace ValtaNix.ErrorCollector
{
    public class ErrorCollectorHandler
    {
        public ErrorCollectorHandler()
		{
		}
		
		public virtual void Occur_PacketError(PACKETERRORTYPE type)
		{
		}
		
		public virtual void Occur_SettingError(string msg)
		{
		}
    }
}
