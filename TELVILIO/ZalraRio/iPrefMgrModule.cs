/*
 * Declares a module contract whose state can be serialized into a byte array.
 */
namespace ZalraRio {
	public interface iPrefMgrModule {
		byte[] SerializeModuleToBytes();
	}
}
