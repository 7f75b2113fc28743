EXTERNAL playBuild()
EXTERNAL playWar()
EXTERNAL playCourtesan()
EXTERNAL updateKingdomHealth(mood)
EXTERNAL updateGraalHealth(health)
EXTERNAL counter_war(points)
EXTERNAL continueMainStory()

-> CHAPITREI

=== CHAPITREI ===
Arthur règne sur Camelot.
- (conseil) Que décide le roi ?
+ [Bâtir une cathédrale]
    ~ playBuild()
    ~ updateKingdomHealth(20)
    ~ updateGraalHealth(-20)
    Les maçons chantent.
+ [Festoyer avec les courtisanes]
    ~ playCourtesan()
    ~ updateKingdomHealth(-30)
    ~ updateGraalHealth(20)
    Le peuple gronde.
+ [Lever une armée]
    ~ counter_war(50)
    Les voisins s'inquiètent.
- -> conseil

=== tronc_guerre_debut ===
~ playWar()
La guerre éclate !
+ [Défendre le royaume]
    ~ continueMainStory()
    -> DONE
