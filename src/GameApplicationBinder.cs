/*
 * Extends the base neuron binding by registering three game facade types with NeuronFactoryStore
 * under string names, then initialises GUIFont with the font packs assigned in the inspector.
 */
using UnityEngine;
using DeepThought;

public class GameApplicationBinder : DeepThoughtApplicationBinder
{
    public FontPack[] fonts;

    protected override void BindApplicationNeurons()
    {
        base.BindApplicationNeurons();

        NeuronFactoryStore.add<GameUserAccountFacade>("GameUserAccountFacade");
        NeuronFactoryStore.add<SaveDataFacade>("SaveDataFacade");
        NeuronFactoryStore.add<GameDataFacade>("GameDataFacade");

        Debug.Log("Game application Neurons added to Neuron Factory");

        GUIFont.StaticInitialise(-1, fonts);
    }
}
