// The framework's client script: the functions the surface controls emit (jQuery + Bootstrap 3).

// Wizard save buttons: validates every tab's validation group and shows the first tab that fails.
function ValidateSurfaceWizardTabs() {
    var f = window.theForm || document.forms[0];
    var vals = (f && f.Page_Validators) || window.Page_Validators;
    var validate = (f && f.Page_ClientValidate) || window.Page_ClientValidate;
    if (!vals || typeof validate !== 'function') return true;
    var groups = [];
    $.each(vals, function (i, v) {
        var g = v.validationGroup || '';
        if ($(v).closest('.tab-pane').length && $.inArray(g, groups) < 0) groups.push(g);
    });
    for (var i = 0; i < groups.length; i++) {
        if (!validate.call(f, groups[i])) {
            $.each(vals, function (j, v) {
                if ((v.validationGroup || '') === groups[i] && (v.isvalid === false || v._isvalid === false)) {
                    showSurfacePane($(v).closest('.tab-pane'));
                    return false;
                }
            });
            // The stopped click must not leave the page blocking its next (auto-)postback.
            ((f && f.ValidatorCommonOnSubmit) || window.ValidatorCommonOnSubmit).call(f);
            return false;
        }
    }
    return true;
}

function showSurfacePane(pane) {
    if (pane.length) $('a[href="#' + pane.attr('id') + '"]').closest('li').show().end().tab('show');
}

// Shows wizard step / tab number index (0-based) of the tab list ulId (the server decides which steps are listed).
function setCurrentTab(index, ulId) {
    $('#' + ulId + ' li:eq(' + index + ') a').tab('show');
}

// Posts the page back once the open modal has closed (or, when none is open, once the page's own scripts have run).
function forcePostBack(clientId) {
    var go = function () { __doPostBack(clientId, ''); };
    var open = $('.modal.in');
    if (open.length) open.one('hidden.bs.modal', go); else $(go);
}

function CloseAllModals() {
    $('.modal').modal('hide');
    $('.modal-backdrop').remove();
    $('body').removeClass('modal-open');
}

function showBulkUpdateModal() {
    $('#modBulkUpdate').modal('show');
}

// Date boxes (.datepicker or inside .input-group.date) become the browser's date input when empty or ISO formatted.
function SetDatePicker() {
    $('input.datepicker, .input-group.date input').each(function () {
        if (this.type === 'text' && (this.value === '' || /^\d{4}-\d{2}-\d{2}$/.test(this.value))) this.type = 'date';
    });
}

// Opens the view's group panels: ids is a comma-separated list of element ids (tog{group}).
function ExpandSurfaceGroupAccordian(ids) {
    $.each((ids || '').split(','), function (i, id) {
        if (!id) return;
        $('#' + id + ', [id$="_' + id + '"]').collapse('show');
    });
}

// Body map: marks the parts listed in ids (comma-separated data-bodypart values); isView '1' makes it read-only.
function SetupBodyParts(ids, editable, isView) {
    var list = (ids || '').split(',');
    $('[data-bodypart]').each(function () {
        $(this).toggleClass('active', $.inArray(String($(this).data('bodypart')), list) >= 0)
            .toggleClass('readonly', isView === '1' || editable !== '1');
    });
}

// Body map save: puts the selected parts into the field's hidden box #bodyParts{fieldId} and returns them.
function formSaveClick(itemId, fieldId) {
    var ids = $('[data-bodypart].active').map(function () { return $(this).data('bodypart'); }).get().join(',');
    $('#bodyParts' + fieldId).val(ids);
    return ids;
}

function setChildFocus(cell) {
    $(cell).find('input, select, textarea').first().focus();
}

$(document).on('click', '[data-bodypart]:not(.readonly)', function () {
    $(this).toggleClass('active');
});

// Attachment image links (.palette-preview, data-image/-title/-caption) open in #image-preview.
// A radio list's "reason" box (id "reason" + the list's server ID) is for its "Other" answer.
$(document).on('change', 'span[id] > input[type=radio]', function () {
    var list = $(this).parent('span'), id = list.attr('id'), reason = $();
    for (var cut = id.indexOf('_') + 1; cut > 0 && !reason.length; cut = id.indexOf('_', cut) + 1)
        reason = $('#' + id.substring(0, cut) + 'reason' + id.substring(cut));
    var other = $.trim(list.find('label[for="' + this.id + '"]').text()) === 'Other';
    reason.prop('disabled', !other);
    if (!other) reason.val('');
});
$(document).on('click', '.palette-preview', function (e) {
    e.preventDefault();
    var m = $('#image-preview');
    if (!m.length) m = $('<div class="modal fade" id="image-preview" tabindex="-1"><div class="modal-dialog"><div class="modal-content">' +
        '<div class="modal-header"><button type="button" class="close" data-dismiss="modal">&times;</button><h4 class="modal-title"></h4></div>' +
        '<div class="modal-body"><img class="img-responsive center-block" alt="" /><p class="caption text-muted"></p></div></div></div></div>').appendTo('body');
    m.find('.modal-title').text($(this).data('title') || '');
    m.find('img').attr('src', $(this).data('image'));
    m.find('.caption').text($(this).data('caption') || '');
    m.modal('show');
});

function canvasPoint(cv, e) {
    var r = cv.getBoundingClientRect(), p = e.touches ? e.touches[0] : e;
    return { x: (p.clientX - r.left) * cv.width / r.width, y: (p.clientY - r.top) * cv.height / r.height };
}

// surfaceDrawing controls: free-hand drawing kept as a PNG data URL in the hidden field.
function initSurfaceDrawings() {
    $('.surface-drawing').each(function () {
        var box = $(this);
        if (box.data('ready')) return;
        box.data('ready', 1);
        var cv = box.find('canvas')[0], ctx = cv.getContext('2d'), hf = box.find('input[type=hidden]'), down = false;
        ctx.lineWidth = 3; ctx.lineCap = 'round'; ctx.strokeStyle = '#c00';
        if (hf.val()) { var img = new Image(); img.onload = function () { ctx.drawImage(img, 0, 0); }; img.src = hf.val(); }
        if (box.attr('data-readonly') === '1') { box.find('.surface-drawing-tools').hide(); return; }
        $(cv).on('mousedown touchstart', function (e) {
            var p = canvasPoint(cv, e.originalEvent);
            down = true; ctx.beginPath(); ctx.moveTo(p.x, p.y); e.preventDefault();
        }).on('mousemove touchmove', function (e) {
            if (!down) return;
            var p = canvasPoint(cv, e.originalEvent);
            ctx.lineTo(p.x, p.y); ctx.stroke(); e.preventDefault();
        });
        $(document).on('mouseup touchend', function () {
            if (down) { down = false; hf.val(cv.toDataURL('image/png')); }
        });
        box.find('[data-drawing=clear]').on('click', function () { ctx.clearRect(0, 0, cv.width, cv.height); hf.val(''); });
    });
}

// imageMap controls: numbered points kept as "x,y;x,y" in the hidden field.
function initImageMaps() {
    $('.surface-imagemap').each(function () {
        var box = $(this);
        if (box.data('ready')) return;
        box.data('ready', 1);
        var cv = box.find('canvas')[0], ctx = cv.getContext('2d'), hf = box.find('input[type=hidden]'), pts = [];
        $.each((hf.val() || '').split(';'), function (i, s) {
            var xy = s.split(',');
            if (xy.length === 2 && !isNaN(+xy[0]) && !isNaN(+xy[1]) && xy[0] !== '') pts.push({ x: +xy[0], y: +xy[1] });
        });
        function draw() {
            ctx.clearRect(0, 0, cv.width, cv.height);
            ctx.font = 'bold 12px sans-serif'; ctx.textAlign = 'center'; ctx.textBaseline = 'middle';
            $.each(pts, function (i, p) {
                ctx.beginPath(); ctx.arc(p.x, p.y, 10, 0, 2 * Math.PI); ctx.fillStyle = '#c00'; ctx.fill();
                ctx.fillStyle = '#fff'; ctx.fillText(String(i + 1), p.x, p.y);
            });
        }
        function save() {
            draw();
            hf.val($.map(pts, function (p) { return Math.round(p.x) + ',' + Math.round(p.y); }).join(';'));
        }
        draw();
        if (box.attr('data-readonly') === '1') { box.find('.surface-drawing-tools').hide(); return; }
        $(cv).on('click', function (e) { pts.push(canvasPoint(cv, e.originalEvent)); save(); });
        box.find('[data-imagemap=undo]').on('click', function () { pts.pop(); save(); });
        box.find('[data-imagemap=clear]').on('click', function () { pts = []; save(); });
    });
}

function initSurfaceCanvases() {
    initSurfaceDrawings();
    initImageMaps();
}

$(function () {
    var tab = $('#hfTabIndex').val();
    if (tab) $('.nav-tabs:first li:eq(' + tab + ') a').tab('show');
    initSurfaceCanvases();
    if (window.Sys && Sys.WebForms && Sys.WebForms.PageRequestManager)
        Sys.WebForms.PageRequestManager.getInstance().add_endRequest(initSurfaceCanvases);
});
