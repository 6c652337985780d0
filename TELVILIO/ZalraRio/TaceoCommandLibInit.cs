using TELVILIO;


namespace ZalraRio
{
    // A convenient place to put all the static initializers go for all the
    // reference modules for the command line stuff
	public class TaceoCommandLibInit
	{
        public static bool pIsInitialized = false;
      
        public static void Init()
        {              
            // The flag is not locked, so Init must first be called from a single thread or the
            // remaps may be registered twice.
            if (!pIsInitialized)
            {
                // The base library is set up before the remaps are registered here, so its own
                // registrations are already in place.
                TELVILIO.PortisLibInit.Init();

                // Each remap is registered with a throwaway instance, which supplies the serial
                // name used to map stored data back to the type.
                SerialMgr.pBinder.RegisterTypeRemap(new ZalraRio.SecureSendLog());
                SerialMgr.pBinder.RegisterTypeRemap(new ZalraRio.SecureSendLog.DateRecord());
                SerialMgr.pBinder.RegisterTypeRemap(new ZalraRio.EmailAliasRemapPair());
                     
               
                pIsInitialized = true;
            }
      
        }

    }
}
