/*
 * Swaps shaders on four groups of materials 0.2 s after Start, through Invoke: each material still
 * using the baked diffuse shader gets the particle or water shader its array stands for, looked up
 * by name.
 */
using UnityEngine;

public class ShaderReplacement : MonoBehaviour {



	public Material[] particleAdditive;
	public Material[] particleAdditiveSoft;
	public Material[] alphaBlended;
	public Material[] waterBaked;
	

	void Start () 
	{
		Invoke("setMaterials",0.2f);
	}


	void setMaterials(){
	
		foreach (var particle in particleAdditive){
			
			// Materials already on another shader are left as they are, so running this again
			// changes nothing further.
			if(particle.shader.name == "VacuumShaders/Curved World/Baked/Baked_Diffuse"){
				particle.shader = Shader.Find("Hidden/VacuumShaders/Curved World/Particles/Addative");
			}
		}
		
		foreach (var particle in particleAdditiveSoft){
			
			if(particle.shader.name == "VacuumShaders/Curved World/Baked/Baked_Diffuse"){
				particle.shader = Shader.Find("Hidden/VacuumShaders/Curved World/Particles/Addative (Soft)");
			}
		}
		
		foreach (var particle in alphaBlended){
			
			if(particle.shader.name == "VacuumShaders/Curved World/Baked/Baked_Diffuse"){
				particle.shader = Shader.Find("Hidden/VacuumShaders/Curved World/Particles/Alpha Blended");
			}
		}
		
		foreach (var particle in waterBaked){
			
			if(particle.shader.name == "VacuumShaders/Curved World/Baked/Baked_Diffuse"){
				particle.shader = Shader.Find("VacuumShaders/Curved World/Baked/Baked_Water");
			}
		}
	
	}
	

}
