/// <summary>
/// Contract for diplomatic terms that apply signature preprocessor effects.
/// </summary>
public
interface IDiplomaticTermWithSignaturePreprocessorEffect
{
    void ApplySignaturePreprocessorEffects();
}
