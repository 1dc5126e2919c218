/* Stand-in for the Windows URL moniker library (urlmon.dll), which Mono on Linux lacks: the embedded
 * browser's feature switches that src/ModuleUI/BLVHelpPaneControl.cs sets. Mono's WebBrowser has no such
 * features, so each switch is only kept here for the process; unknown features are refused. */
#define FEATURE_ENTRY_COUNT 28
#define S_OK 0
#define E_INVALIDARG 0x80070057

static int enabled[FEATURE_ENTRY_COUNT];

int CoInternetSetFeatureEnabled(int feature, unsigned int flags, int enable)
{
	if (feature < 0 || feature >= FEATURE_ENTRY_COUNT)
		return (int)E_INVALIDARG;
	enabled[feature] = enable != 0;
	return S_OK;
}
