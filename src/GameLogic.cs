/*
 * Runs each round of the offspring puzzle. It builds two parents that share some part categories
 * and differ in the rest, asks the Animal component for their true child, adds wrong candidates
 * and hands the list to DisplayRenderer. The per-category part pools are rebuilt each round and
 * shrink as the parents take parts, so wrong candidates draw their differing parts from what the
 * parents left. PrepareGame must run first to find the renderer. NextChallenge then builds a round
 * and opens input, and the first answer click closes input and reports the result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameLogic : GameLogicBase {

	public GameObject m_InstanceAnimal;
	private GameObject FatherAnimal;
	private GameObject MotherAnimal;
	private GameObject ChildAnimal;
	private DisplayRenderer m_DispRenderer;
	
	/// <summary>
	/// One pool per part category, each starting as parts 0 to 5 in CreateAnimals; MakeParents
	/// removes the parts the parents take.
	/// </summary>
	private List<int>[] m_AvailableCategorys;
						
	private const int m_iPartCategorys = 6;	 
	private const int m_iAnimalPartsCount = 6;
	
	/// <summary>
	/// Set after a round is rendered and cleared by the first answer, so only one click per round
	/// counts.
	/// </summary>
	private bool m_bInputAllowed;
	
	private int m_iClickedIndex;
		
	public override void ButtonRelease(String strIdent, String strCallbackParam)
	{	 

	}
	
	/// <summary>
	/// Every button press goes straight to OnButtonPressed with the button's parameter.
	/// </summary>
	public override void ButtonDown(String strIdent, String strCallbackParam)
	{		
		
		OnButtonPressed(strCallbackParam);
			
	}
	
	/// <summary>
	/// Builds a hidden candidate. iDifferentAttributes random categories get a part from their
	/// pool, which neither parent has in that category. Each remaining category copies the part of
	/// a randomly picked parent. CategorysIndex starts with all six categories and loses each one
	/// as it is filled, so every category gets exactly one part. The pools are not reduced here, so
	/// two wrong children can share a part.
	/// </summary>
	public GameObject MakeWrongChild(Animal FatherAnimal, Animal MotherAnimal, int iDifferentAttributes)
	{
		GameObject temp = (GameObject)Instantiate(m_InstanceAnimal,Vector3.zero, Quaternion.identity);
		Animal AnimalScript = (Animal)temp.GetComponent(typeof(Animal));
		AnimalScript.SetVisible(false);
		
		int randomIndex = 0;
		int type = 0;
		int randomCatTexIndex = 0;
		
		// Number of categories copied from the parents.
		int iAttribModes = m_iAnimalPartsCount - iDifferentAttributes;
		
		List<int> CategorysIndex = new List<int>();
		 
		for(int i = 0; i < m_iPartCategorys; i++)
		{
			CategorysIndex.Add(i);	// all cats
		}
		
		//randomly choose attributes against mode
		for(int i = 0; i < iDifferentAttributes; i++)
		{		
		
			//get available category => choose random
			randomIndex = HelperFunctions.GetRandomNumber(0,CategorysIndex.Count);
			type = CategorysIndex[randomIndex];
			
			List<int> AvailableCategoryParts = m_AvailableCategorys[type];
			
			randomCatTexIndex = HelperFunctions.GetRandomNumber(0,AvailableCategoryParts.Count);
			
			AnimalScript.AddAnimalPart(type,AvailableCategoryParts[randomCatTexIndex]);
			CategorysIndex.RemoveAt(randomIndex);
		}
		
		//randomly choose attributes similar to parents   
	   	for(int iSimilarAttCounter = 0; iSimilarAttCounter < iAttribModes; iSimilarAttCounter++)
		{		
			// A result of 0 copies the father's part for this category; any other value copies the
			// mother's.
			int fatherMotherSwitch = HelperFunctions.GetRandomNumber(0,2);
			
			randomIndex = HelperFunctions.GetRandomNumber(0,CategorysIndex.Count);
			type = CategorysIndex[randomIndex];
			
			if(fatherMotherSwitch == 0)
			{
				AnimalScript.AddAnimalPart(FatherAnimal.GetAnimalPart(type),type);
			}
			else
			{
				AnimalScript.AddAnimalPart(MotherAnimal.GetAnimalPart(type),type);
			}
			 
			CategorysIndex.RemoveAt(randomIndex);
		}
		
		return temp;
	}
	
	/// <summary>
	/// Parameter "0" is the true child and reports success; any other parameter reports failure.
	/// Either way, further input is blocked. The parameter is then parsed as a number and passed to
	/// ShowRightChild, which marks the clicked button and the correct one.
	/// </summary>
	public void OnButtonPressed(String strParam)
	{
		if(m_bInputAllowed)
		{
		
			if(strParam == "0")
			{ 
				ChallengeCompleted(true,true);
				m_bInputAllowed = false;
				
			}
			else
			{ 
				ChallengeCompleted(false,true);
				m_bInputAllowed = false;
				
			}
			
			m_iClickedIndex = Convert.ToInt32(strParam);	
			
			m_DispRenderer.ShowRightChild(m_iClickedIndex);	
		}
		
	}
	
	void Update () 
	{		
	}
	
	/// <summary>
	/// Plays the out-animations only; the round's objects remain until the next RenderAnimals
	/// clears them.
	/// </summary>
	public override void CleanupChallenge(float fTime)
	{
		m_DispRenderer.PlayAnims(false);
	}
	
	public override void PrepareGame()
	{
		// Finds the DisplayRenderer on the same GameObject; every later round depends on it.
		m_DispRenderer = (DisplayRenderer)GetComponent("DisplayRenderer");	
	}
	
	//init the render process
	public void CreateAnimals(int  iDifAttributesMin, int iDifAttributesMax, int iChildCount)
	{		
		// Fresh pools: six categories, each offering parts 0 to 5. Rebuilding them here undoes the
		// removals made in the previous round.
		List<GameObject> AnimalsToRender = new List<GameObject>();
		
		m_AvailableCategorys = new List<int>[m_iPartCategorys];
				 
		for (int i = 0; i < m_iPartCategorys; i++)
		{
			List<int> temp = new List<int>();
			for(int j = 0; j < m_iAnimalPartsCount; j++)
			{
				temp.Add(j);
			}
			
			m_AvailableCategorys[i] = temp;
		}
		
		// Create father and mother
		FatherAnimal = (GameObject)Instantiate(m_InstanceAnimal, Vector3.zero, Quaternion.identity);
		
		MotherAnimal = (GameObject)Instantiate(m_InstanceAnimal, Vector3.zero, Quaternion.identity);
		 
		Animal FatherAnimalScript = (Animal)FatherAnimal.GetComponent(typeof(Animal));
		
		Animal MotherAnimalScript = (Animal)MotherAnimal.GetComponent(typeof(Animal));
	 	
		FatherAnimalScript.SetVisible(false);
		MotherAnimalScript.SetVisible(false);
		
		// The parents get their parts here, before MakeChild and MakeWrongChild read them.
		MakeParents(ref FatherAnimalScript,ref MotherAnimalScript);
		
		ChildAnimal = FatherAnimalScript.MakeChild(MotherAnimal);
		Animal ChildAnimalScript = (Animal)ChildAnimal.GetComponent(typeof(Animal)); 
		ChildAnimalScript.SetVisible(false);
		
		// Order matters: DisplayRenderer expects the father, the mother, then the true child at
		// index 2.
		AnimalsToRender.Add(FatherAnimal);
		AnimalsToRender.Add(MotherAnimal);
		AnimalsToRender.Add(ChildAnimal);
		
		// Drawn once, so every wrong child in this round takes pool parts in the same number of
		// categories.
		int randomDifAttributes = HelperFunctions.GetRandomNumber(iDifAttributesMin,iDifAttributesMax);
		 
		// iChildCount includes the true child. For example, 4 gives three wrong children and six
		// animals, which fills the four button anchors.
		for (int i = 0; i < iChildCount - 1; i++)
		{			
			AnimalsToRender.Add(MakeWrongChild(FatherAnimalScript,MotherAnimalScript,randomDifAttributes));
		}
		
		m_DispRenderer.RenderAnimals(ref AnimalsToRender);
		
	}
		 
	
	/// <summary>
	/// Makes the parents.
	/// </summary>
	/// <param name='FatherAnimal'>
	/// Father animal.
	/// </param>
	/// <param name='MotherAnimal'>
	/// Mother animal.
	/// </param>
	public void MakeParents(ref Animal FatherAnimal, ref Animal MotherAnimal)
	{			
		// Difficulty 1 to 5 sets how many categories the parents share. Any other value calls no
		// ChooseAttributes, so both lists stay empty and the parents get no parts.
		List<int> SimilarAttributes = new List<int>();
		List<int> DifferentAttributes = new List<int>();		
		
		int iSimilarAttCnt = 0;
	
		  //make similar attributes for both animals
	   	switch(GetDifficulty())
		{
			//easy
			case 1:
				iSimilarAttCnt = HelperFunctions.GetRandomNumber(3,5);
				ChooseAttributes(iSimilarAttCnt,ref SimilarAttributes,ref DifferentAttributes);
				break;
			//medium
			case 2:
				iSimilarAttCnt = HelperFunctions.GetRandomNumber(2,4);
				ChooseAttributes(iSimilarAttCnt,ref SimilarAttributes,ref DifferentAttributes);
				break;
			//hard
			case 3:
				iSimilarAttCnt = HelperFunctions.GetRandomNumber(1,4);
				ChooseAttributes(iSimilarAttCnt,ref SimilarAttributes,ref DifferentAttributes);
				break;
			case 4:
				iSimilarAttCnt = HelperFunctions.GetRandomNumber(2,4);
				ChooseAttributes(iSimilarAttCnt,ref SimilarAttributes,ref DifferentAttributes);
				break;
			case 5:
				iSimilarAttCnt = HelperFunctions.GetRandomNumber(1,4);
				ChooseAttributes(iSimilarAttCnt,ref SimilarAttributes,ref DifferentAttributes);
				break;
			
		}
		
		
		
		// For shared categories the drawn index is used directly as the part. That works because
		// each category is visited only once per round, so its pool is still the untouched 0–5
		// list and index equals part. The part is then removed so wrong children cannot draw it.
		for(int i = 0; i < SimilarAttributes.Count; i++) //take same attribute for both parents
		{
			List<int> AvailableCategoryParts = m_AvailableCategorys[SimilarAttributes[i]];
			
			int randomIndex = HelperFunctions.GetRandomNumber(0,AvailableCategoryParts.Count);
			
			FatherAnimal.AddAnimalPart(SimilarAttributes[i],randomIndex);
			MotherAnimal.AddAnimalPart(SimilarAttributes[i],randomIndex);
			
			AvailableCategoryParts.RemoveAt(randomIndex);
		}
		
		// The father's part is removed before the mother draws, so the parents always differ in
		// these categories. Example: from 0–5 the father takes 3, the mother draws from 0, 1, 2,
		// 4, 5, and four parts remain in the pool.
		for(int i = 0; i < DifferentAttributes.Count; i++) 
		{
			List<int> AvailableCategoryParts = m_AvailableCategorys[DifferentAttributes[i]];
			int randomIndex = HelperFunctions.GetRandomNumber(0,AvailableCategoryParts.Count);
		
			FatherAnimal.AddAnimalPart(DifferentAttributes[i],AvailableCategoryParts[randomIndex]);
			AvailableCategoryParts.RemoveAt(randomIndex);
			
			int randomIndex2 = HelperFunctions.GetRandomNumber(0,AvailableCategoryParts.Count);
			MotherAnimal.AddAnimalPart(DifferentAttributes[i],AvailableCategoryParts[randomIndex2]);
			AvailableCategoryParts.RemoveAt(randomIndex2);
				
		}
	}
	
	
	/// <summary>
	/// Chooses the similar and different attributes.
	/// </summary>
	/// <param name='iSimilarAttributesCount'>
	/// Number of similar attributes.
	/// </param>
	/// <param name='SimilarAttributes'>
	/// List<int> where the random similar attribute indices are saved.
	/// </param>
	/// <param name='DifferentAttributes'>
	/// List<int> where the rest of the attribute indices are saved.
	/// </param>
	public void ChooseAttributes(int  iSimilarAttributesCount, ref List<int> SimilarAttributes, ref List<int> DifferentAttributes)
	{
		// Puts all six categories in DifferentAttributes, then moves iSimilarAttributesCount
		// random ones into SimilarAttributes, so the two lists split the categories without
		// overlap. Both lists are appended to, so callers pass empty lists.
		for(int i = 0; i < m_iPartCategorys;i++) //make lists of parts
		{
			DifferentAttributes.Add(i);
		}
		
		for(int i = 0; i < iSimilarAttributesCount; i++) //get random parts
		{
			int randomIndex = HelperFunctions.GetRandomNumber(0,DifferentAttributes.Count);
	
			SimilarAttributes.Add(DifferentAttributes[randomIndex]);
			DifferentAttributes.RemoveAt(randomIndex);
		}
	}
	
	
	public override void StartGame()
	{
	
		NextChallenge();
	}
	
	public override void Pause()
	{
	}
	
	public override void Resume()
	{
	}
	
	public override void NextChallenge()
	{
		// Round settings are read from the gameplay parameters for this game and difficulty and
		// parsed as integers.
		int iDifAttribsMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty , "min_dif_attribs"));
		int iDifAttribsMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty , "max_dif_attribs"));
		int iChildCount = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty , "child_count"));
		CreateAnimals(iDifAttribsMin,iDifAttribsMax,iChildCount);
		
		// Input opens only after the round is built and rendered.
		m_bInputAllowed = true;
	}
	
	public override void ShowAnswers()
	{
		// -1 matches no button parameter, so only the correct button is marked.
		m_DispRenderer.ShowRightChild(-1);
	}
}
