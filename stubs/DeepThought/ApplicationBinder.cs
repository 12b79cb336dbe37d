// Stand-in for the in-house application framework's start-up: the binder registers the neuron
// types, builds the application tree from its data asset (creating each facade the data names),
// and then hands over by sending Initialise to its own GameObject.
using UnityEngine;

namespace DeepThought
{
	public class DeepThoughtApplicationBinder : MonoBehaviour
	{
		public string applicationData = "Data/application";

		protected virtual void BindApplicationNeurons()
		{
			NeuronFactoryStore.add<DeepThoughtRoot>("DeepThoughtRoot");
			NeuronFactoryStore.add<Synapse>("Synapse");
			NeuronFactoryStore.add<FlowFacade>("FlowFacade");
			NeuronFactoryStore.add<GUILayoutFacade>("GUILayoutFacade");
			NeuronFactoryStore.add<LocalisationFacade>("LocalisationFacade");
			NeuronFactoryStore.add<TrackingFacade>("TrackingFacade");
			NeuronFactoryStore.add<UserAccountFacade>("UserAccountFacade");
		}

		void Awake()
		{
			BindApplicationNeurons();
			TextAsset data = Resources.Load(applicationData) as TextAsset;
			if (data == null)
			{
				Debug.LogError("DeepThoughtApplicationBinder::Awake - no application data at " + applicationData);
				return;
			}
			Neuron.Build(null, System.Xml.Linq.XElement.Parse(data.text));
		}

		// After every object of the scene has woken.
		void Start()
		{
			gameObject.SendMessage("Initialise", SendMessageOptions.DontRequireReceiver);
		}
	}
}
