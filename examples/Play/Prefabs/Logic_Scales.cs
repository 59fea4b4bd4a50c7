using UnityEngine;

public static partial class GamePrefabs
{
    // Five objects with their button icons, the anchors hidden, and two prefab assets of their own:
    // the scale (its six objects hidden until set, an arm the three tilts turn: left side down,
    // level, right side down) and the object button (its icon plane, right and wrong textures).
    private static void Logic_Scales( GameObject root )
    {
        Logic_Scales game = AddGame<Logic_Scales>( root, ( "m_AnchorScales", 4 ), ( "m_AnchorScalesMiddle", 2 ) );
        game.m_iNumTextures = 5;

        Scale_Object scale = ( Scale_Object )game.m_ScaleObj.AddComponent( typeof( Scale_Object ) );
        game.m_ScaleObj.name = "Scale";
        Host.Blank( scale );
        foreach( GameObject obj in new GameObject[] { scale.m_LeftObject1, scale.m_LeftObject2, scale.m_LeftObject3,
            scale.m_RightObject1, scale.m_RightObject2, scale.m_RightObject3 } )
        {
            obj.renderer.enabled = false;
        }
        Transform arm = StartScene.AddChild( game.m_ScaleObj.transform, "Arm" ).transform;
        arm.gameObject.AddComponent( typeof( MeshRenderer ) ).renderer.material.mainTexture = Host.BlankTexture( "Arm" );
        AnimRotation[] tilts = { scale.m_AnimRotLeftArm, scale.m_AnimRotMiddleArm, scale.m_AnimRotRightArm };
        for( int i = 0; i < 3; i++ )
        {
            StartScene.WireAnim( tilts[ i ], arm, false );
            tilts[ i ].m_vRotation = new Vector3( 0f, 0f, 15f * ( 1 - i ) );
        }
        StartScene.WireAnim( scale.m_AnimFadeOutScales, game.m_ScaleObj.transform, true );
        game.m_ScaleObj.transform.parent = null;
        Host.Register( "Games/02_daily_scales/Scale", game.m_ScaleObj );

        Transform button = game.m_ButtonPrefab;
        button.name = "ObjectButton";
        Host.Blank( button.gameObject.AddComponent( typeof( ButtonScript ) ), ( "m_CallbackComponent", -1 ) );
        button.parent = null;
        Host.Register( "Games/02_daily_scales/ObjectButton", button.gameObject );

        WireInOut( game.m_AnimFadingIn, game.m_AnimScalingIn, game.m_AnimFadingOut, game.m_AnimScalingOut, game.m_ParentOfButton );
        foreach( Transform anchor in new Transform[] { game.m_AnchorScales[ 0 ], game.m_AnchorScales[ 1 ], game.m_AnchorScales[ 2 ],
            game.m_AnchorScales[ 3 ], game.m_AnchorScalesMiddle[ 0 ], game.m_AnchorScalesMiddle[ 1 ], game.m_AnchorScalesCenter,
            game.m_AnchorButtonLeft, game.m_AnchorButtonRight, game.m_ParentOfButton } )
        {
            anchor.renderer.enabled = false;
        }
    }
}
