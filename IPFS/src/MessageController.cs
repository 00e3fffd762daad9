/*
 * Holds one lazily created shared instance behind a lock. The class has no other state or
 * behavior.
 */
namespace IPFS
{
	public class MessageController
	{
        private static MessageController instance;
        private static object sync= new object();

        public MessageController()
        {
        }

		public static MessageController Instance
		{
			get {
				lock (sync) {
					if (instance == null) {
                        instance = new MessageController();
                    }
                }
                return instance;
			}
		}
	}
}
