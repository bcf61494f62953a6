/*
 * Holds the game's scripted lines and hands them out by name. GetDialogue and GetFightDialogue
 * turn a caller's name into a private static method name and call that method through reflection,
 * so adding a dialogue means adding a correctly named private static method, with no registration
 * step. Story dialogues come back as queues of DialogueLine (text, speaker, italic flag), and
 * fight dialogues come back as queues of plain strings. getIntroPageText returns one intro page's
 * text after passing it through Translate.translate. Every builder creates a new queue on each
 * call, so dequeuing from one result does not change what the next call returns.
 */
using System.Collections.Generic;
using System.Reflection;

public class Dialogues
{
    /// <summary>
    /// One line of a story dialogue: the text, the speaker's name and whether the text is flagged
    /// italic. Being a struct, it is copied by value when enqueued or dequeued.
    /// </summary>
    public struct DialogueLine
    {
        public string text;

        public string name;

        public bool isItalic;

        public DialogueLine(string _text, string _name, bool _isItalic)
        {
            text = _text;
            name = _name;
            isItalic = _isItalic;
        }
    }

    /// <summary>
    /// Builds the method name as "get" + dialogueName + "Dialogue", then strips spaces and hyphens,
    /// so "Angry Kid Window" becomes "getAngryKidWindowDialogue". The lookup is case-sensitive and
    /// searches only non-public static methods, so the remaining letters must match a builder's
    /// spelling exactly. The found method's queue replaces the caller's queue reference through
    /// ref; the caller's previous queue is neither cleared nor reused.
    /// </summary>
    public static void GetDialogue(string dialogueName, ref Queue<DialogueLine> dialogueQueue)
    {
        string functionName = "get" + dialogueName + "Dialogue";
        // The prefix and suffix contain no spaces or hyphens, so these removals only ever affect
        // the caller's part of the name.
        functionName = functionName.Replace(" ", "");
        functionName = functionName.Replace("-", "");
        // GetMethod returns null when no non-public static method has this exact name, and the
        // Invoke on the next line then throws a NullReferenceException rather than yielding an
        // empty queue.
        MethodInfo method = typeof(Dialogues).GetMethod(functionName, BindingFlags.NonPublic | BindingFlags.Static);
        // The builders are static and take no parameters, so both the instance and the argument
        // list are null. The cast throws InvalidCastException if the found method returns anything
        // other than Queue<DialogueLine>.
        dialogueQueue = (Queue<DialogueLine>)method.Invoke(null, null);
    }

    /// <summary>
    /// Joins characterName and dialogueName with no prefix or suffix, then strips spaces and
    /// hyphens: ("vegetable seller", "EndFight") gives "vegetablesellerEndFight". Because matching
    /// is case-sensitive, "Butcher" would not find butcherEndFight; the shown builders are only
    /// reached with a lower-case character name. The same null-lookup and cast behaviour as in
    /// GetDialogue applies, here with Queue&lt;string&gt;.
    /// </summary>
    public static Queue<string> GetFightDialogue(string characterName, string dialogueName)
    {
        string functionName = characterName + dialogueName;
        functionName = functionName.Replace(" ", "");
        functionName = functionName.Replace("-", "");
        MethodInfo method = typeof(Dialogues).GetMethod(functionName, BindingFlags.NonPublic | BindingFlags.Static);
        return (Queue<string>)method.Invoke(null, null);
    }

    //
    // Fight dialogue
    //
    private static Queue<string> jewelerEndFight()
    {
        // Each fight builder returns a new one-line queue of plain text. These builders do not
        // call Translate, so the text comes back as written whatever Settings.language is.
        Queue<string> dialogueQueue = new Queue<string>();
        dialogueQueue.Enqueue("I will throw sharp stones in your eyes!!");
        return dialogueQueue;
    }

    private static Queue<string> glassblowerEndFight()
    {
        Queue<string> dialogueQueue = new Queue<string>();
        dialogueQueue.Enqueue("You broke all the glasses...");
        return dialogueQueue;
    }

    /// <summary>
    /// Reached only when the joined, stripped name is exactly "vegetablesellerEndFight", for
    /// example from "vegetable seller" or "vegetable-seller" plus "EndFight".
    /// </summary>
    private static Queue<string> vegetablesellerEndFight()
    {
        Queue<string> dialogueQueue = new Queue<string>();
        dialogueQueue.Enqueue("My vegetables...");
        return dialogueQueue;
    }

    private static Queue<string> clairvoyantEndFight()
    {
        Queue<string> dialogueQueue = new Queue<string>();
        dialogueQueue.Enqueue("I did not see this comming");
        return dialogueQueue;
    }

    private static Queue<string> butcherEndFight()
    {
        Queue<string> dialogueQueue = new Queue<string>();
        dialogueQueue.Enqueue("RAAAAAAAAHHH!!!");
        return dialogueQueue;
    }

    //
    // Event dialogue
    //
    private static Queue<DialogueLine> getLockedDialogue()
    {
        // Reached by GetDialogue("Locked"). The Queue constructor enqueues the array in order, so
        // the first array element is dequeued first.
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine("C'est fermé.", "Mushi", false),
            }
        );
    }

    /// <summary>
    /// Public and called directly; GetDialogue could not reach it, because that lookup searches
    /// only non-public methods. Pages 1 to 5 return their French text passed through
    /// Translate.translate. Any other number, including 0 and negatives, returns an empty string
    /// without calling translate.
    /// </summary>
    public static string getIntroPageText(int pageNumber)
    {
        switch (pageNumber)
        {
            case 1:
                return Translate.translate("Mushi ! Mushi !");
            case 2:
                return Translate.translate("Je revins à moi.");
            case 3:
                // Each literal must equal its key in Translate's table character for character,
                // including the curly apostrophes and the \n\n break. Otherwise translate returns
                // the French text unchanged, even when the language is English.
                return Translate.translate(
                    "L’eau dissonante de la cascade sonnait comme un acouphène en mes oreilles.\n\nJe plissais les yeux, aveuglée par la lanterne que Kabuto me mettait en plein visage."
                );
            case 4:
                return Translate.translate("Je la repoussai d’un revers du bras plutôt agressif.");
            case 5:
                return Translate.translate(
                    "Le verre se brisa contre le sol et la flamme s’éteignit.\n\nJe regardai les alentours."
                );
            default:
                return "";
        }
    }

    private static Queue<DialogueLine> getIntroductionDialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine(
                    "Je suis bien chez moi, au sein de ma grotte souterraine, qui abritait le long de son cours d’eau de nombreux insectes",
                    "Mushi",
                    true
                ),
                new DialogueLine("notamment des Hoplia coerulea, mes préférés.", "Mushi", true),
                new DialogueLine(
                    "Je me sens en sécurité ici mais Kabuto commençait à manifester sa lassitude pour cet endroit récemment.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Il sortait de plus en plus sans me prévenir.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Je suis désolé Mushi... Je ne voulais pas t’inquiéter.",
                    "Kabuto",
                    false
                ),
                new DialogueLine(
                    "Ha oui, il parle de sa dernière fugue.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "J’étais si dévastée qu’il puisse lui arriver malheur à l’extérieur sans que je ne puisse intervenir que j’ai fais une crise d’angoisse avant de m’évanouir.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Elles sont fréquentes depuis quelques temps.",
                    "Mushi",
                    true
                ),
                new DialogueLine("Moi aussi je suis désolée Kabuto.", "Mushi", false),
                new DialogueLine(
                    "Je te fais confiance mais je me méfie des grandes personnes qui pourraient mettre la main sur toi. Je ne voulais pas entraver ta liberté.",
                    "Mushi",
                    false
                ),
                new DialogueLine(
                    "Notre repère, où l’on dissimulait un tas d’objets dénichés à l’extérieur, était notre plus grand secret.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Quand on s’exposait à la lumière du jour, il y avait toujours un risque d’être suivi par ceux à qui on a dérobé des objets.",
                    "Mushi",
                    true
                ),
                new DialogueLine("Pourquoi fait-on ça\u00A0?", "Mushi", true),
                new DialogueLine(
                    "J’aimerais répondre à cette question par «\u00A0on en a besoin pour vivre correctement\u00A0»",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "mais en vérité c’est surtout pour assouvir un plaisir égoïste et répondre aux pulsions cleptomanes de Kabuto.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "En effet il a cet étrange mal en lui; celui d’avoir des envies irrépressibles de voler.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Il dit souvent qu'une certaine force le pousse à voler à tout prix.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "On la nomme déesse des voleurs, Eruna. Elle est chargée d’assurer la protection des biens que nous possédons, peu importe comment on les a obtenus.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Je me levai, ramassa quelques Hoplia coerulea que je mis dans un bocal.",
                    "Mushi",
                    true
                ),
                new DialogueLine(
                    "Bon, je t’accompagne dehors. Essaie de ne pas agir imprudemment.",
                    "Mushi",
                    false
                ),
                new DialogueLine("Compris grande sœur\u00A0!", "Kabuto", false),
            }
        );
    }

    /// <summary>
    /// Reached by either "Go To Rich District" or "GoToRichDistrict", because spaces are removed
    /// before the lookup.
    /// </summary>
    private static Queue<DialogueLine> getGoToRichDistrictDialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine("Bon, on va où ?", "Mushi", false),
                new DialogueLine(
                    "J'ai repéré une maison au quartier riche, je suis sûr qu'il doit y avoir plein de trucs cools à voler à l'intérieur.",
                    "Kabuto",
                    false
                ),
                new DialogueLine("soupir", "Mushi", true),
                new DialogueLine("Bon, ok, allons-y.", "Mushi", false),
                new DialogueLine(
                    "Merci Mushi ! Tu vas voir, c'est une grande maison jaune à deux étages et il y a un escalier sur le côté.",
                    "Kabuto",
                    false
                ),
                new DialogueLine(
                    "On devrait pouvoir s'introduire par là.",
                    "Kabuto",
                    false
                ),
            }
        );
    }

    private static Queue<DialogueLine> getBlockMarketDialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine(
                    "Non mushi, on va au quartier riche là, pas au marché.",
                    "Kabuto",
                    false
                ),
            }
        );
    }

    /// <summary>
    /// Shares its first line with getLadderRungOpenDialogue, but the ending differs: this one sends
    /// the pair to look for an object underground, while the other has Kabuto produce a metal bar.
    /// The caller chooses which one plays by the name it passes.
    /// </summary>
    private static Queue<DialogueLine> getAngryKidWindowDialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine(
                    "C'est ici, il faudrait qu'on passe par cette fenêtre.",
                    "Kabuto",
                    false
                ),
                new DialogueLine(
                    "Ok, il nous faut un objet pour briser la vitre. On doit pouvoir trouver ça dans les souterrains.",
                    "Mushi",
                    false
                ),
            }
        );
    }

    /// <summary>
    /// Reached by "Ladder Rung Open" or "Ladder-Rung-Open", since hyphens are stripped as well as
    /// spaces.
    /// </summary>
    private static Queue<DialogueLine> getLadderRungOpenDialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine(
                    "C'est ici, il faudrait qu'on passe par cette fenêtre.",
                    "Kabuto",
                    false
                ),
                new DialogueLine(
                    "Ok, il nous faut un objet pour briser la vitre. Tu aurais de quoi faire ?",
                    "Mushi",
                    false
                ),
                new DialogueLine(
                    "Oui, j'ai récupéré cette barre en metal qui trainait dans les souterrains.",
                    "Kabuto",
                    false
                ),
                new DialogueLine("Essayons ça !", "Mushi", false),
            }
        );
    }

    private static Queue<DialogueLine> getBreakWindowDialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[] { new DialogueLine("Allons-y !", "Kabuto", false) }
        );
    }

    /// <summary>
    /// Part1 and Part2 are separate builders, so playing both takes two GetDialogue calls, "Angry
    /// Kid Room First Time Part1" followed by the Part2 name, each returning its own queue.
    /// </summary>
    private static Queue<DialogueLine> getAngryKidRoomFirstTimePart1Dialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine(
                    "Wow, cette chambre est immense, il doit y avoir plein de choses à prendre.",
                    "Kabuto",
                    false
                ),
                new DialogueLine(
                    "Dépéchons-nous Kabuto, je ne veux pas qu'on se fasse surprendre.",
                    "Mushi",
                    false
                ),
                new DialogueLine(
                    "Mais non, ça ne risque rien.",
                    "Kabuto",
                    false
                ),
                new DialogueLine(
                    "A cette heure-ci, les parents travaillent, et les enfants, à l'école.",
                    "Kabuto",
                    false
                ),
            }
        );
    }

    /// <summary>
    /// The speaker name "Angry kid" keeps its space; only lookup names are stripped, while
    /// DialogueLine fields are stored exactly as given.
    /// </summary>
    private static Queue<DialogueLine> getAngryKidRoomFirstTimePart2Dialogue()
    {
        return new Queue<DialogueLine>(
            new DialogueLine[]
            {
                new DialogueLine(
                    "Qui êtes-vous ? Qu'est-ce que vous faites dans ma chambre ?",
                    "Angry kid",
                    false
                ),
                new DialogueLine("Je vais tout dire à mes parents !", "Angry kid", false),
                new DialogueLine(
                    "Non ! Attends, ne raconte rien à tes parents, on va laisser tes affaires tranquilles.",
                    "Mushi",
                    false
                ),
                new DialogueLine(
                    "Vous me prenez pour un idiot parce que je suis un enfant ?",
                    "Angry kid",
                    false
                ),
                new DialogueLine(
                    "Je sais très bien, que vous voulez voler ma console et ca ne va pas se passer comme ça !",
                    "Angry kid",
                    false
                ),
            }
        );
    }
}
