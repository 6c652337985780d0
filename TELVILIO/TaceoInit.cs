/*
 * Runs one-time start-up: it initializes the shared libraries in order, registers a serialization
 * type remap from a TaceoPrefs instance, and registers the ToolBarParent enum.
 */
namespace TELVILIO
{
    using TELVILIO.Taceo;


    using ZalraRio;

    using TaceoCommandLib;

    public class TaceoInit
    {
        public static bool pIsInitialized = false;

        public static void Init()
        {
            if ( !pIsInitialized )
            {
                TELVILIOCommonLibInit.Init();
                TELVILIOLicenseClientInit.Init();
                PortisLibInit.Init();

                TaceoPrefs xInitInstance = new TaceoPrefs();

                SerialMgr.pBinder.RegisterTypeRemap( xInitInstance ); //sets up typemap for all derived classes

                //register enums for taceo stuff...
                EnumMgr.RegisterEnum( "ToolBarParent", typeof( ToolBarParent ), -1 );

                // Set last, so if any step throws, the flag stays false and the next Init call
                // repeats every step.
                pIsInitialized = true;
            }
        }

        public static void TestWebServices()
        {

        }
    }
}
